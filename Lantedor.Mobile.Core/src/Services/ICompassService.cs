namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Gives the device's compass heading while someone listens.
    /// </summary>
    public interface ICompassService
    {
        /// <summary>
        /// Raised with the heading, in degrees from magnetic north, each time it changes. The
        /// compass runs while this event has handlers.
        /// </summary>
        event EventHandler<double> HeadingChanged;

        /// <summary>
        /// Raised when the device has no compass that can be started.
        /// </summary>
        event EventHandler<NotSupportedException> NotSupportedExceptionHandler;
    }
}
