/*
 * Binding converter that turns a true boolean into 25 and any other value, null included, into 50;
 * it converts one way only.
 */
using Maui.GoogleMaps;
using System.Globalization;
namespace Welmerio.App.Mobil.Utils;
public class LastItemY2ValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is bool isLast && isLast ? 25 : 50; // Altura condicional
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
