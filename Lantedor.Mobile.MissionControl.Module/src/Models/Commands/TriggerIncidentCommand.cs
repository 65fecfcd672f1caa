using System;
using Lantedor.Mobile.Interfaces.Data;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to trigger an incident with the specified attributes
/// </summary>
public class TriggerIncidentCommand :
    IMCCommandBase
{
    /// <inheritdoc />
    public TriggerIncidentCommand(Guid incidentTypeId, IncidentLocation location, string externalId = null, string comment = null)
    {
        // Only IncidentTypeId is required; ExternalId and Comment default to null and are omitted
        // from the payload when not given.
        IncidentTypeId = incidentTypeId;
        ExternalId = externalId;
        Comment = comment;

        // An unset location leaves Location null, and its NullValueHandling.Ignore attribute then
        // drops the property from the JSON instead of sending empty coordinates.
        if(location.IsSet)
            Location = location;
    }

    /// <inheritdoc />
    public MCCommandType Type => MCCommandType.TriggerIncident;

    /// <summary>
    /// The incident type id
    /// </summary>
    public Guid IncidentTypeId { get; }

    /// <summary>
    /// The location of the triggered incident
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public IncidentLocation Location { get; }

    /// <summary>
    /// An optional external Id
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string ExternalId { get; }

    /// <summary>
    /// An optional comment associated with the incident
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Comment { get; }
}
