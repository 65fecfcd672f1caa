using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.ComponentModel;

namespace Lantedor.Mobile.Video.Data;

/// <summary>
/// Tells which PTZ controls an operator may use on one camera, from their privileges and, on newer
/// servers, from the camera's reported capabilities.
/// </summary>
public class CameraPTZSupport : Bindable, IPTZSupport, INotifyPropertyChanged
{
    private bool _canUseFocus;
    private bool _canUseIris;
    private bool _canUsePanTilt;
    private bool _canUseZoom;
    private bool _canUsePresets;
    private int _presetBase;
    private readonly Version _restVersionWithPTZ = new(2, 1, 1, 0);

    /// <inheritdoc/>
    public bool CanUseFocus
    {
        get => _canUseFocus;
        private set => SetProperty(ref _canUseFocus, value);
    }

    /// <inheritdoc/>
    public bool CanUseIris
    {
        get => _canUseIris;
        private set => SetProperty(ref _canUseIris, value);
    }

    /// <inheritdoc/>
    public bool CanUsePanTilt
    {
        get => _canUsePanTilt;
        private set => SetProperty(ref _canUsePanTilt, value);
    }

    /// <inheritdoc/>
    public bool CanUseZoom
    {
        get => _canUseZoom;
        private set => SetProperty(ref _canUseZoom, value);
    }

    /// <inheritdoc/>
    public bool CanUsePresets
    {
        get => _canUsePresets;
        private set => SetProperty(ref _canUsePresets, value);
    }

    /// <inheritdoc/>
    public int PresetBase
    {
        get => _presetBase;
        private set => SetProperty(ref _presetBase, value);
    }

    /// <summary>
    /// Initializes the data in this PTZ Support object.
    /// </summary>
    public async void Initialize(ICameraEntity? camera, EntityPrivilegeData privileges, Version restVersion)
    {
        // A null camera counts as non-PTZ, so the method returns before the camera is ever
        // dereferenced.
        var canUsePtz = camera?.CameraSubType == "PTZCamera";

        // Resetting first means a non-PTZ camera, or a second call for another camera, never keeps
        // flags from an earlier camera.
        Reset();

        // if the camera can't use PTZ, it doesn't need PTZ support.
        if (!canUsePtz)
            return;

        var hasUsePtzPresetsPrivilege = privileges.HasGrantedPrivilege("{22750895-0efa-421f-aac3-0935ebebe3a2}");
        var hasFocusAndIrisPrivilege =
            privileges.HasGrantedPrivilege("{acaa8270-2deb-4654-860f-c027acfed80d}");
        var hasBasicPtzOperationsPrivilege =
            privileges.HasGrantedPrivilege("{b04cddbe-b774-4735-ac7d-32c1adbabd2b}");

        if (restVersion >= _restVersionWithPTZ)
        {
            IPtzCapabilitiesInfo ptzCapabilities;
            try
            {
                ptzCapabilities = await camera.GetPtzCapabilitiesAsync();
            }
            catch (Exception exc)
            {
                // This method is async void, so a failed query must end here; the flags stay at
                // their reset "no PTZ" values.
                Application.Current.Trace("Warning", "Exception while getting the PTZ capabilities in CameraPTZSupport", exc);
                return;
            }

            // Presets need the preset privilege and Home support on the camera.
            CanUsePresets = hasUsePtzPresetsPrivilege && ptzCapabilities.IsSupportedCommand(PtzCommandType.Home);
            PresetBase = ptzCapabilities.PresetBase;

            // Focus and iris need both the basic PTZ and the focus-and-iris privileges, plus
            // support for the command.
            CanUseFocus = hasBasicPtzOperationsPrivilege &
                          hasFocusAndIrisPrivilege && ptzCapabilities.IsSupportedCommand(PtzCommandType.StartFocus);
            CanUseIris = hasBasicPtzOperationsPrivilege &
                         hasFocusAndIrisPrivilege && ptzCapabilities.IsSupportedCommand(PtzCommandType.StartIris);
            CanUseZoom = hasBasicPtzOperationsPrivilege && ptzCapabilities.IsSupportedCommand(PtzCommandType.StartZoom);
            CanUsePanTilt = hasBasicPtzOperationsPrivilege && ptzCapabilities.IsSupportedCommand(PtzCommandType.StartPanTilt);
        }
        else
        {
            // Without reported capabilities, preset numbering is taken to start at 0.
            CanUsePresets = hasUsePtzPresetsPrivilege;
            PresetBase = 0;

            CanUseFocus = hasFocusAndIrisPrivilege;
            CanUseIris = hasFocusAndIrisPrivilege;
            CanUseZoom = hasBasicPtzOperationsPrivilege;
            CanUsePanTilt = hasBasicPtzOperationsPrivilege;
        }
    }

    /// <summary>
    /// Resets the PTZ settings in the Support object to the default "no ptz" settings.
    /// The Initialize function can still be explicitly called at a later point, after this reset.
    /// </summary>
    private void Reset()
    {
        CanUsePresets = false;
        CanUseFocus = false;
        CanUseIris = false;
        CanUseZoom = false;
        CanUsePanTilt = false;
        PresetBase = default;
    }
}
