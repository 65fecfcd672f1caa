namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The call state of the application: the calling module sets it, the modules that use the
    /// camera or the sound read it and follow its changes.
    /// </summary>
    public sealed class AppCallStateService : IAppCallStateService, ICurrentCallStateService
    {
        private readonly object _sync = new();

        /// <inheritdoc />
        public event EventHandler<AppCallStateChangedEventArgs> AppCallStateChanged;

        /// <inheritdoc />
        public AppCallState AppCallState { get; private set; } = AppCallState.Normal;

        /// <inheritdoc />
        public bool IsUsingVideo { get; private set; }

        /// <summary>
        /// Listeners are told only of real changes.
        /// </summary>
        public void UpdateCallState(AppCallState appCallState, bool isUsingVideo)
        {
            lock (_sync)
            {
                if (AppCallState == appCallState && IsUsingVideo == isUsingVideo)
                {
                    return;
                }

                AppCallState = appCallState;
                IsUsingVideo = isUsingVideo;
            }

            AppCallStateChanged?.Invoke(this, new AppCallStateChangedEventArgs(appCallState, isUsingVideo));
        }
    }
}
