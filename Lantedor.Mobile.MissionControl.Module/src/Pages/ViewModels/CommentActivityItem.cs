using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// Activity for a comment added, changed or deleted; keeps the id of the comment concerned.
/// </summary>
public class CommentActivityItem : ActivityItem
{
    public Guid CommentId { get; }

    public CommentActivityItem(Guid commentId, ActivityType activityType, DateTime activityTime, string userName, string value, Thickness padding, bool isSingleItem)
        : base(activityType, activityTime, userName, value, padding, isSingleItem)
    {
        CommentId = commentId;
    }
}
