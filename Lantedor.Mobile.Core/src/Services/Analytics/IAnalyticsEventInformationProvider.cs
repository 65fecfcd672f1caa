namespace Lantedor.Mobile.Core.Services.Analytics
{
    /// <summary>
    /// Adds information (app version, system...) to every tracked event; modules register theirs
    /// for aggregation.
    /// </summary>
    public interface IAnalyticsEventInformationProvider
    {
        /// <summary>
        /// Raised when the information given changes.
        /// </summary>
        event EventHandler InformationChanged;

        /// <summary>
        /// Gets the properties to add to a tracked event.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> GetInformationToAddToTrackedEvent();
    }
}
