using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// Activity for an outside event joined to the incident: the event's type, the entity that
/// triggered it (empty when none) and the entity it came from.
/// </summary>
public class ExternalEventAggregatedActivityItem : ActivityItem
{
    public string EventName { get; }
    public string TriggeringName { get; }
    public string SourceName { get; }

    public ExternalEventAggregatedActivityItem(ActivityType activityType, DateTime activityTime, string userName, string eventName, string triggeringName, string sourceName, Thickness padding, bool isSingleItem)
        : base(activityType, activityTime, userName, eventName, padding, isSingleItem)
    {
        EventName = eventName;
        TriggeringName = triggeringName;
        SourceName = sourceName;
    }
}
