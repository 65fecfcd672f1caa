/*
 * Provides the side-menu action that opens live streaming from the device camera. Role-feature and
 * claims changes recompute IsVisible, and camera state changes recompute the On/Off label and the
 * background color. The constructor runs both handlers once right away, so the action starts in a
 * consistent state. Executing the action asks for camera permission, then either opens the
 * LiveStreaming page as a modal or shows an error toast. Dispose detaches all three handlers.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interface.Configuration;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.Video.ExternalActions;

/// <summary>
/// This privilege literal matches the one passed to HasPrivilege in OnFeatureAvailabilityChanged,
/// so the two must be changed together.
/// </summary>
[PrivilegeUsage("{C565D09F-F74B-4876-98DE-5C6890BCABE8}")]
internal sealed class LiveStreamExternalAction : ExternalModuleActionBase<SideMenuContext>
{
    private readonly ICameraService _cameraService;
    private readonly INavigationService _navigationService;
    private readonly IPermissionsService _permissionsService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IRoleFeatureService _roleFeatureService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly Color _liveStreamColor = ThemeService.GetColor("LiveStreamColor");
    private readonly Color _activeBackgroundColor;
    private readonly Color _idleBackgroundColor;
    /// <summary>
    /// Read once from IVideoService in the constructor, so later changes to CanTakeVideo are not
    /// seen by OnFeatureAvailabilityChanged.
    /// </summary>
    private readonly bool _canTakeVideoSupported;


    /// <summary>
    /// A fixed identifier copied to Id, so every instance of this action reports the same Id.
    /// </summary>
    private Guid _id = Guid.Parse("f93eba14-3917-4f48-8fb8-e4f05b58b55c");

    public LiveStreamExternalAction(INavigationService navigationService, IPermissionsService permissionsService, IToastMessageService toastMessageService,
        IRoleFeatureService roleFeatureService, ICameraService cameraService, IUserIdentityClaimsService userIdentityClaimsService,
        IVideoService videoService,
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        Id = _id;
        _navigationService = navigationService;
        _permissionsService = permissionsService;
        _toastMessageService = toastMessageService;
        _roleFeatureService = roleFeatureService;
        _cameraService = cameraService;
        _userIdentityClaimsService = userIdentityClaimsService;
        // Must be assigned before the OnFeatureAvailabilityChanged call below, because that
        // handler reads it.
        _canTakeVideoSupported = videoService.CanTakeVideo;

        _roleFeatureService.RoleFeaturesChanged += OnFeatureAvailabilityChanged;
        _userIdentityClaimsService.ClaimsChanged += OnFeatureAvailabilityChanged;
        OnFeatureAvailabilityChanged(this, null);

        _cameraService.StateChanged += OnCameraServiceStateChanged;
        // Runs the camera handler once, with event args built from the service's current State, so
        // DisplayText and BackgroundColor are set before any real state change arrives.
        OnCameraServiceStateChanged(_cameraService, new CameraStateEventArgs(_cameraService.State,CameraState.Closed));

        Icon = Icons.LiveStreamSetting;
        IconColor = _liveStreamColor;
        IsEnable = true;

        // color settings:
        _activeBackgroundColor = _liveStreamColor;
        // The idle color is whatever BackgroundColor holds at this point; UpdateBackgroundColor
        // puts it back whenever streaming stops.
        _idleBackgroundColor = BackgroundColor;
    }

    protected override async Task ExecuteAsync(SideMenuContext context)
    {
        PermissionStatus status = await _permissionsService.GetPermission(Permission.Camera).RequestAsync();
        // Any status other than Granted, including a denial, takes the toast branch, and no
        // navigation happens.
        if (status == PermissionStatus.Granted)
        {
            await _navigationService.NavigateAsync(LiveStreaming.Id, null, true, type: Lantedor.Mobile.Core.Services.NavigationType.Modal);
        }
        else
        {
            _toastMessageService.DisplayLongToast(ResourcesProvider.GetString(nameof(ResourcesKeys.STR_ERROR_CAMERAPERMISSIONS)));
        }
    }
    private void OnFeatureAvailabilityChanged(object sender, EventArgs e)
    {
        // All three conditions must hold: the device can take video, the user has the privilege,
        // and the MobileVideoStreamingId feature is enabled for the role.
        IsVisible = _canTakeVideoSupported && _userIdentityClaimsService.HasPrivilege("{C565D09F-F74B-4876-98DE-5C6890BCABE8}") &&
            _roleFeatureService.IsEnabled(KnownFeatures.MobileVideoStreamingId);
    }

    private void OnCameraServiceStateChanged(object? sender, CameraStateEventArgs cameraStateEventArgs)
    {
        // The action shows as streaming only when the camera is recording and the new state is
        // Recording. If the sender is not an ICameraService, it counts as not streaming.
        var state = ((sender as ICameraService)?.IsRecording ?? false) && cameraStateEventArgs.NewState == CameraState.Recording;

        UpdateDisplayText(state);
        UpdateBackgroundColor(state);
    }

    private void UpdateDisplayText(bool isStreaming)
    {
        var onOffResource = isStreaming ? nameof(ResourcesKeys.STE_LABEL_ON) : nameof(ResourcesKeys.STE_LABEL_OFF);
        // The label is the localized stream name followed by the On or Off text in parentheses, in
        // the form "<stream> (<on/off>)".
        DisplayText = $"{ResourcesProvider.GetString(nameof(ResourcesKeys.STE_ENTITY_TYPE_NAME_STREAM))} ({ResourcesProvider.GetString(onOffResource)})";
    }

    private void UpdateBackgroundColor(bool isStreaming)
    {
        BackgroundColor = isStreaming ? _activeBackgroundColor : _idleBackgroundColor;
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            // Detaching all three handlers keeps the services from calling into this action after
            // disposal. base.Dispose runs whether isDisposing is true or false.
            _cameraService.StateChanged -= OnCameraServiceStateChanged;
            _userIdentityClaimsService.ClaimsChanged -= OnFeatureAvailabilityChanged;
            _roleFeatureService.RoleFeaturesChanged -= OnFeatureAvailabilityChanged;
        }
        base.Dispose(isDisposing);
    }
}
