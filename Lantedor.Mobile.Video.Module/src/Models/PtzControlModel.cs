/*
 * Exposes a camera's pan, tilt, zoom, focus, iris and preset capabilities, read from an
 * IPTZSupport, and passes commands to a separate IPTZControl. The two objects are set
 * independently, and either may be missing. Without a support object, every capability reports
 * false and PresetBase reports 0; without a control object, commands complete at once with no
 * effect. Capability changes reach bindings through the support object's PropertyChanged, which
 * this model relays under the same names and extends with CanUsePtz. The relay is attached in
 * SetPTZSupport, then detached and re-attached by OnPause and OnResume.
 */
namespace Lantedor.Mobile.Video.Models;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using System.ComponentModel;
using System.Threading.Tasks;

public class PtzControlModel : ModelBase, IPtzControlModel
{
    private IPTZSupport? _ptzSupport;
    /// <summary>
    /// Used only for issuing commands; no capability property reads it.
    /// </summary>
    private IPTZControl? _ptzControl;

    /// <summary>
    /// <see cref="IPTZSupport.CanUseFocus"/> implementation.
    /// </summary>
    public bool CanUseFocus => _ptzSupport?.CanUseFocus ?? false;

    /// <summary>
    /// <see cref="IPTZSupport.CanUseIris"/> implementation.
    /// </summary>
    public bool CanUseIris => _ptzSupport?.CanUseIris ?? false;

    /// <summary>
    /// <see cref="IPTZSupport.CanUsePanTilt"/> implementation.
    /// </summary>
    public bool CanUsePanTilt => _ptzSupport?.CanUsePanTilt ?? false;

    /// <summary>
    /// <see cref="IPTZSupport.CanUseZoom"/> implementation.
    /// </summary>
    public bool CanUseZoom => _ptzSupport?.CanUseZoom ?? false;

    /// <summary>
    /// <see cref="IPTZSupport.CanUsePresets"/> implementation.
    /// </summary>
    public bool CanUsePresets => _ptzSupport?.CanUsePresets ?? false;

    /// <summary>
    /// <see cref="IPTZSupport.PresetBase"/> implementation.
    /// </summary>
    public int PresetBase => _ptzSupport?.PresetBase ?? 0;

    /// <summary>
    /// <see cref="IPTZControl.CanUsePtz"/> implementation.
    /// </summary>
    public bool CanUsePtz => CanUseFocus ||
                             CanUseIris ||
                             CanUseZoom ||
                             CanUsePanTilt ||
                             CanUsePresets;

    /// <summary>
    /// <see cref="IPTZControl.HandlePTZCommand"/> implementation.
    /// </summary>
    public async Task HandlePTZCommand(PTZCommand ptzCommand)
    {
        // When no control is set, the command is ignored.
        await (_ptzControl?.HandlePTZCommand(ptzCommand) ?? Task.CompletedTask);
    }

    /// <summary>
    /// <see cref="IPTZControl.GoToPreset"/> implementation.
    /// </summary>
    public async Task GoToPreset(int number)
    {
        // The Task.CompletedTask fallback gives an already finished task to await when no control
        // has been set.
        await (_ptzControl?.GoToPreset(number) ?? Task.CompletedTask);
    }

    /// <inheritdoc/>
    public void SetPTZControllable(IPTZControl ptzControl)
    {
        // Unlike SetPTZSupport, this raises no notifications, since no property depends on the
        // control.
        _ptzControl = ptzControl;
    }

    /// <inheritdoc/>
    public void SetPTZSupport(IPTZSupport ptzSupport)
    {
        // Subscribing and then raising every property makes bindings pick up the new capabilities
        // immediately.
        _ptzSupport = ptzSupport;
        _ptzSupport.PropertyChanged += OnPTZSupportPropertyChanged;

        RaiseAllProperties();
    }

    protected override void OnResume()
    {
        base.OnResume();

        if (_ptzSupport != null)
        {
            _ptzSupport.PropertyChanged += OnPTZSupportPropertyChanged;
        }
    }

    protected override void OnPause()
    {
        base.OnPause();

        if (_ptzSupport != null)
        {
            _ptzSupport.PropertyChanged -= OnPTZSupportPropertyChanged;
        }
    }

    public override void RaiseAllProperties()
    {
        base.RaiseAllProperties();
        RaisePropertyChanged(nameof(CanUseFocus));
        RaisePropertyChanged(nameof(CanUseIris));
        RaisePropertyChanged(nameof(CanUsePanTilt));
        RaisePropertyChanged(nameof(CanUseZoom));
        RaisePropertyChanged(nameof(CanUsePresets));
        // CanUsePtz is derived from the five capability flags, so it is raised along with them.
        RaisePropertyChanged(nameof(CanUsePtz));
        RaisePropertyChanged(nameof(PresetBase));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // With both references cleared, every capability falls back to false and every command
            // does nothing.
            _ptzControl = null!;
            _ptzSupport = null!;
        }
        base.Dispose(disposing);
    }

    private void OnPTZSupportPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        // The name is forwarded unchanged, which works because this model's capability properties
        // carry the same names as IPTZSupport's; the nameof checks below compare against this
        // model's names for the same reason.
        RaisePropertyChanged(args.PropertyName!);

        // "CanUsePtz" that is a combination of other "IPTZ" properties
        if (args.PropertyName == nameof(CanUseFocus) ||
            args.PropertyName == nameof(CanUseIris) ||
            args.PropertyName == nameof(CanUseZoom) ||
            args.PropertyName == nameof(CanUsePanTilt) ||
            args.PropertyName == nameof(CanUsePresets))
        {
            RaisePropertyChanged(nameof(CanUsePtz));
        }
    }
}
