using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to add a comment to a specific incident
/// </summary>
public class AddCommentCommand :
    SpecificIncidentCommand
{
    /// <summary>
    /// The comment to be added
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Comment { get; }

    /// <inheritdoc />
    public AddCommentCommand(Guid incidentId, string comment) : base(incidentId) => Comment = comment;

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.AddComment;
}
