using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// Determines if the timeline or live text should be visible.
/// </summary>
public class CustomTimelineVisibilityConverter : IMultiValueConverter
{
    /// <inheritdoc />
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Needs three booleans in the order live, player loaded, show flag; any other shape hides
        // the element.
        if (values is { Length: 3 }
            && values[0] is bool isLive
            && values[1] is bool playerHasLoaded
            && values[2] is bool shouldShow)
        {
            // The special case here is because we want to hide the TimeArrows when displaying in the TileControl
            // but if the live button was not visible before this binding was applied
            // then the DragSeekBehavior will not be able to set its visibility
            // (its called once at the start to set camera has a default time so is not triggered by the binding).
            if (shouldShow)
            {
                // With the show flag set, the element appears only during playback of recorded
                // video after the player has loaded.
                return !isLive && playerHasLoaded;
            }

            if (!shouldShow)
            {
                // With the show flag clear, the element appears whenever the player has loaded,
                // live or not.
                return playerHasLoaded;
            }
        }

        return false;
    }

    /// <inheritdoc />
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
