/*
 * Picks an icon for an intrusion input device entity, checking its input state first and its
 * bypass state second, and returns null when neither calls for an icon or the value is not such an
 * entity.
 */
using System.Globalization;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts <see cref="IIntrusionInputDeviceEntity"/> to <see cref="Icons"/>
/// </summary>
public sealed class InputToIconConverter : OneWayValueConverter
{
    private InputStateId _inputStateId = InputStateId.NotDefined;
    private BypassStateId _bypassStateId = BypassStateId.NotBypassed;

    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is IIntrusionInputDeviceEntity entity)
        {
            Enum.TryParse(entity.InputState, out _inputStateId);

            // An active input shows the alarm icon and an undefined input the unavailable icon
            // even when the device is bypassed, because the bypass check runs only after this
            // switch.
            switch (_inputStateId)
            {
                case InputStateId.ActiveNoMask:
                    return Icons.IconIntrusionAlarm;

                case InputStateId.NotDefined:
                    return Icons.IconUnavailable32;
            }

            // A bypass state that fails to parse becomes the enum's default value before the
            // comparison.
            Enum.TryParse(entity.BypassedState, out _bypassStateId);
            if (_bypassStateId == BypassStateId.Bypassed) return Icons.IconUnassignment32;
        }

        //default icon if nothing else
        return null;
    }
}
