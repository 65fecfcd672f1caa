using System;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to change the priority of the specified incident
/// </summary>
public class ChangePriorityCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public ChangePriorityCommand(Guid incidentId, Guid priorityId) : base(incidentId) => PriorityId = priorityId;

    /// <summary>
    /// The new priority
    /// </summary>
    public Guid PriorityId { get; }

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.ChangePriority;
}
