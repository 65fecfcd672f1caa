using System;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to change the state of the specified incident
/// </summary>
public class ChangeStateCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public ChangeStateCommand(Guid incidentId, Guid stateId) : base(incidentId) => StateId = stateId;

    /// <summary>
    /// The new state
    /// </summary>
    public Guid StateId { get; }

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.ChangeState;
}
