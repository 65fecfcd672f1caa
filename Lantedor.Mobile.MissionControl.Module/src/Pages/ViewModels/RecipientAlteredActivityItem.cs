/*
 * Activity list item for recipient changes: it passes type, time, user name, value, padding and
 * the single-item flag to ActivityItem and adds only the AlterationType.
 */
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class RecipientAlteredActivityItem: ActivityItem
{
    public AlterationType AlterationType { get; }

    public RecipientAlteredActivityItem(ActivityType activityType,
        DateTime activityTime,
        string userName,
        string value,
        AlterationType recipientAlterationType,
        Thickness padding,
        bool isSingleItem)
        : base (activityType, activityTime, userName, value, padding, isSingleItem)
    {
        AlterationType = recipientAlterationType;
    }
}
