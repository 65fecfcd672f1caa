using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the priority filter label name.
/// </summary>
public class IncidentPriorityToNameConverter : ValueConverter<Priority, string>
{
    public ISet<Priority>? AvailablePriorities { get; set; }

    /// <summary>
    /// The handler to call when we want to convert the value for the priority label.
    /// </summary>
    /// <param name="value">The priority name.</param>
    /// <returns>The priority label.</returns>
    public override string Convert(Priority value)
    {
        return value.Name;
    }

    public override Priority? ConvertBack(string value)
    {
        if (AvailablePriorities is null)
            return null;

        // Lookup is by exact name; no match or no available set gives null.
        return AvailablePriorities.FirstOrDefault(priority => priority.Name == value);
    }
}
