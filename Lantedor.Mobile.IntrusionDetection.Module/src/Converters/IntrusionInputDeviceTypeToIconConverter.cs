/*
 * Turns an input type name into its icon, returning the default Icons value when the name does not
 * parse.
 */
using System.Runtime.CompilerServices;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.IntrusionDetection.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts <see cref="InputType"/> to <see cref="Icons"/>
/// </summary>
public class IntrusionInputDeviceTypeToIconConverter : ValueConverter<string, Icons>
{
    /// <inheritdoc/>
    public override Icons Convert(string inputTypeString)
    {
        // Enum.TryParse also accepts numeric strings, so a number matching none of the listed
        // members parses successfully, reaches the discard arm and throws
        // SwitchExpressionException instead of falling back to the default; a None input maps to
        // the powered output icon.
        return Enum.TryParse<InputType>(inputTypeString, out var type)
            ? type switch
            {
                InputType.Burglary => Icons.IconBurglaryInput,
                InputType.Door => Icons.IconDoorInput,
                InputType.Fence => Icons.IconFenceInput,
                InputType.Fire => Icons.IconFireInput,
                InputType.Gas => Icons.IconGasInput,
                InputType.MotionSensor => Icons.IconMotionSensorInput,
                InputType.Panic => Icons.IconPanicInput,
                InputType.Virtual => Icons.IconVirtualInput,
                InputType.Window => Icons.IconWindowInput,
                InputType.None => Icons.IconPoweredOutput,
                _ => throw new SwitchExpressionException(type)
            }
            : default;
    }
}
