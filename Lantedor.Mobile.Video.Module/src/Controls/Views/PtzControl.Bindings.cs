/*
 * Wires the PTZ control's child elements to a PtzControlViewModel through typed bindings each time
 * the control gets a new parent. Flags on the view model show or hide the whole control and its
 * pan, zoom, focus and preset sections and its advanced button, while the buttons inside each
 * section send taps to a small set of view model commands. The bindings take their source from the
 * inherited BindingContext, so they resolve only once that context is a PtzControlViewModel.
 */
using Lantedor.Mobile.Video.Controls.ViewModels;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Windows.Controls;


namespace Lantedor.Mobile.Video.Controls.Views;

public partial class PtzControl : Grid
{
    protected override void OnParentChanged()
    {
        // The base call runs first so that the Grid's own parent-change handling happens before
        // any bindings are applied.
        base.OnParentChanged();

        // TwoWay makes the link run both ways: the view model's Show drives this grid's
        // visibility, and a visibility change made on the grid itself is pushed back to Show.
        this.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.Show, BindingMode.TwoWay);
        _pan.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUsePanTilt);

        // The five direction buttons all bind the one PTZControlCommand, and nothing in these
        // bindings tells them apart.
        _bitmap_pan_up.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _bitmap_pan_left.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _bitmap_pan_home.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _bitmap_pan_right.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _bitmap_pan_down.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);

        // The advanced button takes its command and its visibility from separate members, so
        // CanUseAdvancedControls can hide the button whatever ShowAdvancedCommand holds.
        _show_advanced.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.ShowAdvancedCommand);
        _show_advanced.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUseAdvancedControls);

        _ptz_zoom_panel.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUseZoom);
        // The zoom, focus and iris icons bind through SymbolIcon.CommandProperty instead of the
        // button command property, yet they reach the same PTZControlCommand as the direction
        // buttons.
        _ptz_zoom_in.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_zoom_out.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);

        // The sync panel is bound to the same CanUseZoom flag as the zoom panel above, so the two
        // show and hide together.
        _ptz_zoom_sync_panel.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUseZoom);
        _ptz_zoom_sync_on.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_zoom_sync_off.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);

        _ptz_focus_panel.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUseFocus);
        _ptz_focus_in.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_focus_out.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_focus_sync_on.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_focus_sync_off.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_iris_in.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_iris_out.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_iris_on.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);
        _ptz_iris_off.SetBinding(SymbolIcon.CommandProperty, static (PtzControlViewModel v) => v.PTZControlCommand);

        _ptz_presets.SetBinding(IsVisibleProperty, static (PtzControlViewModel v) => v.CanUsePresets);
        // All eight preset buttons share PresetCommand.
        _ptz_preset_1.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_2.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_3.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_4.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_5.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_6.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_7.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);
        _ptz_preset_8.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.PresetCommand);

        _settings_close.SetBinding(AckableImageButton.CommandProperty, static (PtzControlViewModel v) => v.CloseCommand);
    }
}
