using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the state filter label name.
/// </summary>
public class IncidentStateToNameConverter : ValueConverter<State, string>
{
    public ISet<State>? AvailableStates { get; set; }

    /// <summary>
    /// The handler to call when we want to convert the value for the state label.
    /// </summary>
    /// <param name="value">The state name.</param>
    /// <returns>The state label.</returns>
    public override string Convert(State value)
    {
        return value.Name;
    }

    public override State? ConvertBack(string value)
    {
        if (AvailableStates is null)
            return null;

        // The first state whose name matches exactly is returned, so duplicate names resolve to
        // the first in set order.
        return AvailableStates.FirstOrDefault(Type => Type.Name == value);
    }
}
