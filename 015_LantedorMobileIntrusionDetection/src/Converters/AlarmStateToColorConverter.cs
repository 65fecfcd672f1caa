using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts the alarm state of an intrusion area or device to color.
/// </summary>
public sealed class AlarmStateToColorConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The state comes as the enumeration or as the name Security Center reports.
        AlarmStateId? state = value switch
        {
            AlarmStateId x => x,
            string x when Enum.TryParse(x, out AlarmStateId parsed) => parsed,
            _ => null
        };

        // An entry delay shows as trouble; the alarm itself as active.
        return state switch
        {
            AlarmStateId.Normal => ThemeService.GetColor("Normal"),
            AlarmStateId.InAlarm => ThemeService.GetColor("Active"),
            AlarmStateId.InValidityAlarm => ThemeService.GetColor("Active"),
            AlarmStateId.InTimedAlarm => ThemeService.GetColor("Trouble"),
            _ => ThemeService.GetColor("ForegroundColor")
        };
    }
}
