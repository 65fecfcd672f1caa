namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Gives the user feedback through the device. The platform head registers the implementation.
    /// </summary>
    public interface IDeviceFeedbackService
    {
        /// <summary>
        /// Plays the system's notification sound.
        /// </summary>
        void PlaySystemSound();

        /// <summary>
        /// Vibrates the device briefly.
        /// </summary>
        void Vibrate();
    }
}
