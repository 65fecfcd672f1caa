using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// One activity of an incident's timeline: what happened, when, by whom, and the value it set.
/// </summary>
public class ActivityItem : Bindable, IActivityItem
{
    public ActivityType ActivityType { get; }

    /// <summary>
    /// When the server processed the activity.
    /// </summary>
    public DateTime ActivityTime { get; }

    /// <summary>
    /// Name of the user (or system) that did it.
    /// </summary>
    public string UserName { get; }

    /// <summary>
    /// The value the activity set (state, priority, owner, comment...); may be empty.
    /// </summary>
    public string Value { get; }

    public Thickness Padding { get; }

    /// <summary>
    /// True when the activity is shown alone (latest activity) rather than in the timeline list.
    /// </summary>
    public bool IsSingleItem { get; }

    /// <summary>
    /// True when the collapsed entry needs more room (its value spans several lines).
    /// </summary>
    public bool HasExtraHeight { get; }

    public ActivityItem(ActivityType activityType, DateTime activityTime, string userName, string value, Thickness padding, bool isSingleItem, bool hasExtraHeight = false)
    {
        ActivityType = activityType;
        ActivityTime = activityTime;
        UserName = userName;
        Value = value;
        Padding = padding;
        IsSingleItem = isSingleItem;
        HasExtraHeight = hasExtraHeight;
    }
}
