namespace Lantedor.Mobile.Core.Services.Analytics
{
    /// <summary>
    /// Records how the application is used, while the user allows it.
    /// </summary>
    public interface IAnalyticsService
    {
        /// <summary>
        /// Allows or stops the recording.
        /// </summary>
        void SetIsEnabled(bool isEnabled);

        /// <summary>
        /// Records the event <paramref name="eventName"/> with its properties (may be null).
        /// </summary>
        void TrackEvent(string eventName, IDictionary<string, string> properties);
    }
}
