/*
 * Maps an input device state, given either as the enum or as its name, to a theme color, with the
 * three trouble states sharing one color and the unavailable and undefined states sharing another.
 */
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts input device state to color.
/// </summary>
public sealed class InputStateToColorConverter : OneWayValueConverter
{
    /// <summary>
    /// Kept between calls, so a value that is neither a string nor an InputStateId gets the color
    /// of the state from the previous call.
    /// </summary>
    private InputStateId _stateId = InputStateId.NotDefined;

    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case string x:
                // A name that does not parse overwrites the stored state with the enum's default
                // value instead of keeping the previous state.
                Enum.TryParse(x, out _stateId);
                break;

            case InputStateId x:
                _stateId = x;
                break;
        }

        return _stateId switch
        {
            InputStateId.Normal => ThemeService.GetColor("Normal"),
            InputStateId.ActiveNoMask => ThemeService.GetColor("Active"),
            InputStateId.TroubleActive => ThemeService.GetColor("Trouble"),
            InputStateId.TroubleNormal => ThemeService.GetColor("Trouble"),
            InputStateId.TroubleActiveMasked => ThemeService.GetColor("Trouble"),
            InputStateId.Unavailable => ThemeService.GetColor("Unavailable"),
            InputStateId.NotDefined => ThemeService.GetColor("Unavailable"),
            _ => ThemeService.GetColor("ForegroundColor")
        };
    }
}
