using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// Determines if the relative time should be visible.
/// </summary>
public class RelativeTimeVisibilityConverter : IMultiValueConverter
{
    /// <inheritdoc />
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Needs a string and then a boolean; any other shape hides the relative time.
        if (values is { Length: 2 }
            && values[0] is string relativeTime
            && values[1] is bool isLive)
        {
            // The special case here is because we want to hide the RelativeTime or TimelineToggle when is Live
            // but if the live button was not visible before this binding was applied
            // then the DragSeekBehavior will not be able to set its visibility
            // (its called once at the start to set camera has a default time so is not triggered by the binding).
            return !isLive && relativeTime != ResourcesProvider.GetString("STR_LIVE");
        }

        return false;
    }

    /// <inheritdoc />
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // One-way only; the binding gets null back.
        return null;
    }
}
