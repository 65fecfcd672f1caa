using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.IntrusionDetection.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts an arming scope to the name kept in the arming settings, and such a name back to the
/// scope; a name that is no scope gives no scope.
/// </summary>
public sealed class ArmingScopeIdToStringConverter : ValueConverter<ArmingScopeId?, string>
{
    /// <inheritdoc/>
    public override string Convert(ArmingScopeId? value) => value?.ToString();

    /// <inheritdoc/>
    public override ArmingScopeId? ConvertBack(string value) =>
        Enum.TryParse(value, out ArmingScopeId scope) && Enum.IsDefined(scope) ? scope : null;
}
