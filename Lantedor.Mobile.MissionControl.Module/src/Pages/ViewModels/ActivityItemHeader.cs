namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// Day header placed before that day's activities in the timeline.
/// </summary>
public sealed class ActivityItemHeader : IActivityItem
{
    /// <summary>
    /// The day (date only) whose activities follow this header.
    /// </summary>
    public DateTime Header { get; }

    public ActivityItemHeader(DateTime header)
    {
        Header = header;
    }
}
