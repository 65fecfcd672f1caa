namespace Lantedor.Mobile.Core.Timers
{
    /// <summary>
    /// Gives the current time.
    /// </summary>
    public interface ITimeProvider
    {
        /// <summary>
        /// Gets the current local time.
        /// </summary>
        DateTime Now { get; }
    }
}
