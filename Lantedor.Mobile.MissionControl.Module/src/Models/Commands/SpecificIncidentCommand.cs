using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// An incident command specific to one incident only
/// </summary>
public abstract class SpecificIncidentCommand :
    IMCCommandBase
{
    /// <inheritdoc />
    protected SpecificIncidentCommand(Guid incidentId) => IncidentId = incidentId;

    /// <inheritdoc />
    public abstract MCCommandType Type { get; }

    /// <summary>
    /// The incident id on which this command is executed
    /// </summary>
    [JsonIgnore]
    public Guid IncidentId { get; }
}
