using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Converters;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Hide entity icon if there is no icon defined
/// </summary>
public class EntityIconToVisibilityConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // Visibility follows the icon converter: the element shows whenever that converter returns
        // any icon at all.
        var entityToIconConverter = new EntityToIconConverter();
        var icon = entityToIconConverter.Convert(value, targetType, parameter, culture);
        return icon != null;
    }
}
