using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// Determines if the time arrow buttons should be visible.
/// </summary>
public class TimeArrowVisibilityConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null and non-string values hide the arrows, and so does the localized live text, so they
        // only show for a recorded time.
        if (value == null)
            return false;

        return value is string relativeTime
            && relativeTime != ResourcesProvider.GetString("STR_LIVE");
    }
}
