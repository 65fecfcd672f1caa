using System;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command leaving the specified incident without an owner
/// </summary>
public class ReleaseOwnershipCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public ReleaseOwnershipCommand(Guid incidentId) : base(incidentId)
    {
    }

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.ReleaseOwnership;
}
