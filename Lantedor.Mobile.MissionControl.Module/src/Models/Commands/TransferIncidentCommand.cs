using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to transfer the specified incident to the other operators. The sender will no longer have access to the incident.
/// </summary>
public class TransferIncidentCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public TransferIncidentCommand(Guid incidentId, ISet<Guid> recipients) : base(incidentId) => Recipients = recipients;

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.TransferIncident;

    /// <summary>
    /// The new recipients of the incident. The sender will no longer have access to the incident.
    /// </summary>
    public ISet<Guid> Recipients { get; }
}
