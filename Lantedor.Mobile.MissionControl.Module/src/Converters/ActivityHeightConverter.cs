using System.Collections.ObjectModel;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Calculate the height of an activity element
/// </summary>
public class ActivityHeightConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (value is not Collection<ActivityItem> activities)
        {
            return null;
        }
        if (activities.FirstOrDefault() is not ActivityItem activity)
        {
            return null;
        }

        // With a medium size of 16, a row is 16 * 1.5 * 2 = 48, or 72 when the first activity has
        // extra height; only the first item decides the height.
        return Device.GetNamedSize(NamedSize.Medium, typeof(Label)) * 1.5 * (activity.HasExtraHeight ? 3 : 2); // The multiplier keeps collapsed activities from overlapping the next one when the accessibility font settings enlarge the font.
    }
}
