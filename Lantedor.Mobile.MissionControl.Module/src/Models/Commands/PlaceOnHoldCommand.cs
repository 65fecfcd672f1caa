using System;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to place the specified incident on hold for a specified duration
/// </summary>
public class PlaceOnHoldCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public PlaceOnHoldCommand(Guid incidentId, int delayInSeconds) : base(incidentId) => DelayInSeconds = delayInSeconds;

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.PlaceOnHold;

    /// <summary>
    /// The delay in second for which the incident is on hold
    /// </summary>
    public int DelayInSeconds { get; }
}
