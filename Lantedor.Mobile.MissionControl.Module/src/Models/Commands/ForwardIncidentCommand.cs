using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to forward the incident asynchronously to other Mission Control operators
/// </summary>
public class ForwardIncidentCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public ForwardIncidentCommand(Guid incidentId, ISet<Guid> recipients) : base(incidentId) => Recipients = recipients;

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.ForwardIncident;

    /// <summary>
    /// The recipients the incident must be forwarded to
    /// </summary>
    public ISet<Guid> Recipients { get; }
}
