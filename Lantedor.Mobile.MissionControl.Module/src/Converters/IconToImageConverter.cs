using System.Globalization;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Icon to image converter
/// From entity's icon(string) to image source.
/// </summary>
public class IconToImageConverter : IValueConverter
{
    /// <inheritdoc/>
    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (value is not Icon icon)
        {
            return null;
        }

        // Anything that is not an Icon, including null, gives no image source.
        return icon.ToImageSource();
    }

    /// <inheritdoc/>
    public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        throw new NotImplementedException();
    }
}
