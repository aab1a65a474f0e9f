using System.Globalization;

namespace Welmerio.App.Mobil.Utils;

/// <summary>
/// A count above zero shows the route's progress bar.
/// </summary>
public class ToProgress : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int count && count > 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>
/// The opposite of ToProgress: the empty mark shows while there is no progress.
/// </summary>
public class ToNosProgress : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is int count && count > 0);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>
/// A stop already reached lines its mark up at the end; the others start at the beginning.
/// </summary>
public class ToIdWherabout : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is short or int && System.Convert.ToInt32(value) > 0 ? LayoutOptions.End : LayoutOptions.Start;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

public class ToVisible : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
