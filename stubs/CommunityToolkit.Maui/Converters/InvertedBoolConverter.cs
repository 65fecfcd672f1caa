// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>
/// Turns true into false and false into true, both ways.
/// </summary>
public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    static object Invert(object value) => value is bool flag
        ? !flag
        : throw new ArgumentException("Value must be a bool.", nameof(value));
}
