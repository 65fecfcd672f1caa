/*
 * Keeps whether the app was launched for an incoming VoIP call: Initialize sets the mode,
 * IsApplicationBootstrapModeRequired reports it, and RestoreApplicationDefaultMode goes back to
 * Default and raises DefaultModeRestored.
 */
namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Keeps the launch mode of the application.
    /// </summary>
    public sealed class ApplicationBootstrapService : IApplicationBootstrapService
    {
        /// <inheritdoc />
        public event EventHandler DefaultModeRestored;

        /// <inheritdoc />
        public ApplicationLaunchMode AppLaunchMode { get; private set; } = ApplicationLaunchMode.Default;

        /// <inheritdoc />
        public bool DidAppSucceededToConnectAtLeastOnce { get; private set; }

        /// <inheritdoc />
        public void Initialize(bool isIncomingVoIPCallLaunch, bool didAppSucceededToConnectAtLeastOnce)
        {
            // A launch that is not for an incoming call becomes Default, so no bootstrap mode is
            // required.
            AppLaunchMode = isIncomingVoIPCallLaunch ? ApplicationLaunchMode.IncomingVoIPCall : ApplicationLaunchMode.Default;
            DidAppSucceededToConnectAtLeastOnce = didAppSucceededToConnectAtLeastOnce;
        }

        /// <inheritdoc />
        public bool IsApplicationBootstrapModeRequired() => AppLaunchMode != ApplicationLaunchMode.Default;

        /// <inheritdoc />
        public void RestoreApplicationDefaultMode()
        {
            // Set before the event is raised, so handlers that read AppLaunchMode see Default; the
            // event fires even if the mode already was Default.
            AppLaunchMode = ApplicationLaunchMode.Default;
            DefaultModeRestored?.Invoke(this, EventArgs.Empty);
        }
    }
}
