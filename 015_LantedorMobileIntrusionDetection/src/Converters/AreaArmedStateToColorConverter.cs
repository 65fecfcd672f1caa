using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts the arming state of an intrusion area to color.
/// </summary>
public sealed class AreaArmedStateToColorConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The state comes as the enumeration or as the name Security Center reports.
        ArmingStateId? state = value switch
        {
            ArmingStateId x => x,
            string x when Enum.TryParse(x, out ArmingStateId parsed) => parsed,
            _ => null
        };

        // Armed areas show as active, an area being armed or not ready as in trouble.
        return state switch
        {
            ArmingStateId.Disarmed => ThemeService.GetColor("Normal"),
            ArmingStateId.MasterArmed => ThemeService.GetColor("Active"),
            ArmingStateId.PerimeterArmed => ThemeService.GetColor("Active"),
            ArmingStateId.Arming => ThemeService.GetColor("Trouble"),
            ArmingStateId.NotAllInputsDevicesAreInNormalState => ThemeService.GetColor("Trouble"),
            ArmingStateId.ArmingDisabled => ThemeService.GetColor("Unavailable"),
            ArmingStateId.DisarmingDisabled => ThemeService.GetColor("Unavailable"),
            ArmingStateId.Unknown => ThemeService.GetColor("Unavailable"),
            _ => ThemeService.GetColor("ForegroundColor")
        };
    }
}
