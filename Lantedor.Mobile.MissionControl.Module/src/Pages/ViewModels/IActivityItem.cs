namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// An entry of the activity timeline: either a day header or an activity.
/// </summary>
public interface IActivityItem
{
}
