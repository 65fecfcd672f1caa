namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The call state of the application after a change.
    /// </summary>
    public class AppCallStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the arguments.
        /// </summary>
        public AppCallStateChangedEventArgs(AppCallState appCallState, bool isUsingVideo)
        {
            AppCallState = appCallState;
            IsUsingVideo = isUsingVideo;
        }

        /// <summary>
        /// Gets the call state.
        /// </summary>
        public AppCallState AppCallState { get; }

        /// <summary>
        /// Gets whether the call uses the camera.
        /// </summary>
        public bool IsUsingVideo { get; }
    }
}
