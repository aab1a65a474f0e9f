/*
 * Binding converter that shows a double as a dollar sign and whole number with dots between
 * thousands. For example, 1234567.8 becomes $1.234.568 when the current culture groups with
 * commas. Other values pass through unchanged, and ConvertBack throws.
 */
using System.Globalization;

namespace Welmerio.App.Mobil.Utils;

public class CustomNumberFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is double number)
        {
            return $"${number:N0}".Replace(",", ".");
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
