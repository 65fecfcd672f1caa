namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Tells whether the application is in a call.
    /// </summary>
    public interface ICurrentCallStateService
    {
        /// <summary>
        /// Raised when <see cref="AppCallState"/> or <see cref="IsUsingVideo"/> changes.
        /// </summary>
        event EventHandler<AppCallStateChangedEventArgs> AppCallStateChanged;

        /// <summary>
        /// Gets the call state.
        /// </summary>
        AppCallState AppCallState { get; }

        /// <summary>
        /// Gets whether the call uses the camera.
        /// </summary>
        bool IsUsingVideo { get; }
    }
}
