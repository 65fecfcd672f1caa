namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Tells how the application was launched and brings it back to its usual mode.
    /// </summary>
    public interface IApplicationBootstrapService
    {
        /// <summary>
        /// Raised after <see cref="RestoreApplicationDefaultMode"/> brought the usual mode back.
        /// </summary>
        event EventHandler DefaultModeRestored;

        /// <summary>
        /// Gets why the application was launched.
        /// </summary>
        ApplicationLaunchMode AppLaunchMode { get; }

        /// <summary>
        /// Gets whether the application connected to a system at least once since it started.
        /// </summary>
        bool DidAppSucceededToConnectAtLeastOnce { get; }

        /// <summary>
        /// Sets the launch mode: a launch to answer a VoIP push call, or a usual one.
        /// </summary>
        void Initialize(bool isIncomingVoIPCallLaunch, bool didAppSucceededToConnectAtLeastOnce);

        /// <summary>
        /// Whether the application runs in a launch mode other than the usual one.
        /// </summary>
        bool IsApplicationBootstrapModeRequired();

        /// <summary>
        /// Returns to <see cref="ApplicationLaunchMode.Default"/> and raises
        /// <see cref="DefaultModeRestored"/>.
        /// </summary>
        void RestoreApplicationDefaultMode();
    }
}
