namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Whether the application's screen shows over the phone's lock screen, as a call screen
    /// must. The platform head provides it.
    /// </summary>
    public interface IScreenLockManagerService
    {
        /// <summary>
        /// Shows the application over the lock screen.
        /// </summary>
        void DontAppearWhenLocked();

        /// <summary>
        /// Hides the application behind the lock screen again.
        /// </summary>
        void AppearWhenLocked();
    }
}
