namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Tells the state of the device's screen. The platform head registers the implementation.
    /// </summary>
    public interface IDeviceDisplayInfoService
    {
        /// <summary>
        /// Raised when the screen's size, density or orientation changes.
        /// </summary>
        event EventHandler<DisplayInfo> DisplayInfoChanged;

        /// <summary>
        /// Gets the current state of the screen.
        /// </summary>
        DisplayInfo CurrentDisplayInfo { get; }
    }
}
