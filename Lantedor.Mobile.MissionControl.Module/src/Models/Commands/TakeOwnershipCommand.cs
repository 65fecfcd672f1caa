using System;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command making the current user the owner of the specified incident
/// </summary>
public class TakeOwnershipCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public TakeOwnershipCommand(Guid incidentId) : base(incidentId)
    {
    }

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.TakeOwnership;
}
