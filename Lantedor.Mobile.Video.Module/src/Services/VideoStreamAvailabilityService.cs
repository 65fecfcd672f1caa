/*
 * Tracks whether video may stream by combining network state with the server logon state. The
 * network allows video on Wi-Fi, or on cellular when the persisted cellular-data setting is on.
 * Settings changes, connectivity changes and logon-state changes each update these two flags and
 * funnel into UpdateCanStream, which raises StreamAvailabilityChanged with a reason only when the
 * combined result flips. A loss of connectivity sets a flag that swallows the next logon-state
 * change, so the connectivity reason wins over the logon one. Dispose unhooks all three handlers
 * and disposes the connectivity service.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.ComponentModel;

namespace Lantedor.Mobile.Video.Services;

internal class VideoStreamAvailabilityService : IVideoStreamAvailabilityService
{
    private readonly IConnectivityService _connectivityService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    /// <summary>
    /// Last CanStream value reported. UpdateCanStream compares against it so that repeated updates
    /// with the same outcome raise nothing.
    /// </summary>
    private bool _oldCanStream;
    /// <summary>
    /// Set when connectivity is lost and reset by the next logon-state change, which is then
    /// ignored entirely.
    /// </summary>
    private bool _skipNextLogonStateChanged;

    /// <summary>
    /// Both flags must hold; for example, Wi-Fi while the logon state is ReloggingOn gives false.
    /// </summary>
    public bool CanStream => _connectivityAllowsVideo && _securityCenterAllowsVideo;

    public bool ConnectivityAllowsVideo => _connectivityAllowsVideo;

    public event EventHandler<VideoStreamAvailabilityChangedEventArgs> StreamAvailabilityChanged;

    public event EventHandler<ConnectivityModifiedEventArgs> ConnectivityModifiedButStillCanStream;

    private bool _connectivityAllowsVideo;
    private bool _securityCenterAllowsVideo;

    public VideoStreamAvailabilityService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                          IConnectivityService connectivityService,
                                          IGeneralPersistentSettings generalPersistentSettings)
	{
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _workspaceSecurityCenterClient.LogonStateChanged += OnLogonStateChanged;

        _connectivityService = connectivityService;
        _connectivityService.ConnectivityModified += OnConnectivityModified;

        _generalPersistentSettings = generalPersistentSettings;
        _generalPersistentSettings.PropertyChanged += OnGeneralSettingsPropertyChanged;

        // The initial flags are computed without raising any event, and _oldCanStream is seeded
        // from them so the first real change is detected against this state.
        _connectivityAllowsVideo = _connectivityService.IsWifi || (_connectivityService.IsCellular && _generalPersistentSettings.AllowCellularData);
        _securityCenterAllowsVideo = _workspaceSecurityCenterClient.CurrentLogonState == LogonState.LoggedOn || _workspaceSecurityCenterClient.CurrentLogonState == LogonState.ReloggedOn;
        _oldCanStream = CanStream;
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private void OnGeneralSettingsPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Only the cellular-data setting matters here; changes to other properties are ignored.
        if (sender is IGeneralPersistentSettings)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(IGeneralPersistentSettings.AllowCellularData))
            {
                _connectivityAllowsVideo = _connectivityService.IsWifi || (_connectivityService.IsCellular && _generalPersistentSettings.AllowCellularData);
                UpdateCanStream(VideoStreamAvailabilityChangedEvent.SettingsChanged);
            }
        }
    }

    private void OnConnectivityModified(object sender, ConnectivityModifiedEventArgs connectivityModifiedEventArgs)
    {
        // Uses the Wi-Fi and cellular values carried by the event rather than querying the
        // connectivity service.
        _connectivityAllowsVideo = connectivityModifiedEventArgs.IsWifi || (connectivityModifiedEventArgs.IsCellular && _generalPersistentSettings.AllowCellularData);

        // if we lost connectivity, we ignore the next logon state changed which normally happens since we lost connectivity. The reason is: "ConnectivityDoesNotAllowVideo" has priority over the logon states.
        _skipNextLogonStateChanged = !_connectivityAllowsVideo;

        // When connectivity is restored, no availability event is raised here; the change is left
        // for the next logon-state or settings change to report. A restore before that logon
        // change also clears the skip flag, so the logon change is then processed normally.
        if (_skipNextLogonStateChanged)
        {
            UpdateCanStream(VideoStreamAvailabilityChangedEvent.ConnectivityDoesNotAllowVideo);
        }

        // Raised on every connectivity change that still allows streaming, even when CanStream did
        // not change, for example Wi-Fi to cellular with cellular data allowed.
        if (CanStream)
        {
            ConnectivityModifiedButStillCanStream?.Invoke(sender, connectivityModifiedEventArgs);
        }
    }

    private void OnLogonStateChanged(object sender, LogonStateChangedArgs logonStateArgs)
    {
        // The skipped change's state is not recorded: _securityCenterAllowsVideo keeps its
        // previous value until a later logon-state change.
        if (_skipNextLogonStateChanged)
        {
            _skipNextLogonStateChanged = false;
        }
        else
        {
            // Connectivity is re-read from the service here, so a restored connection is picked up
            // together with the new logon state.
            _connectivityAllowsVideo = _connectivityService.IsWifi || (_connectivityService.IsCellular && _generalPersistentSettings.AllowCellularData);
            var state = logonStateArgs.State;
            _securityCenterAllowsVideo = state == LogonState.LoggedOn || state == LogonState.ReloggedOn;

            // Fallback reason for logon states not listed in the switch.
            var reason = VideoStreamAvailabilityChangedEvent.ConnectivityDoesNotAllowVideo;
            switch (state)
            {
                case LogonState.LoggedOn:
                    reason = VideoStreamAvailabilityChangedEvent.LoggedOn;
                    break;
                case LogonState.LoggedOff:
                    reason = VideoStreamAvailabilityChangedEvent.LoggedOff;
                    break;
                case LogonState.ReloggedOn:
                    reason = VideoStreamAvailabilityChangedEvent.ReloggedOn;
                    break;
                case LogonState.ReloggingOn:
                    reason = VideoStreamAvailabilityChangedEvent.ReloggingOn;
                    break;
            }

            UpdateCanStream(reason);
        }
    }

    private void UpdateCanStream(VideoStreamAvailabilityChangedEvent reason)
    {
        // The early return makes the event fire only on a flip; for example, false followed by
        // false after a logon change raises nothing.
        if (CanStream == _oldCanStream) return;

        _oldCanStream = CanStream;
        StreamAvailabilityChanged?.Invoke(this, new VideoStreamAvailabilityChangedEventArgs(CanStream, ConnectivityAllowsVideo, reason));
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (_workspaceSecurityCenterClient != null)
            {
                _workspaceSecurityCenterClient.LogonStateChanged -= OnLogonStateChanged;
            }

            _connectivityService.ConnectivityModified -= OnConnectivityModified;
            // The injected connectivity service is disposed as well, so its lifetime ends with
            // this instance.
            _connectivityService.Dispose();
            _generalPersistentSettings.PropertyChanged -= OnGeneralSettingsPropertyChanged;
        }
    }
}
