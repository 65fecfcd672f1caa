/*
 * Init-only navigation parameters for triggering an incident: the bounds size, location and entity
 * name describe the target, and the resolver is a callback that asynchronously yields the incident
 * area Guid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.MissionControl.Pages;

public sealed class IncidentTriggerParameters : NavigationParameters
{
    public GeoBoundsSize GeoBoundsSize { get; init; }

    public Func<CancellationToken, Task<Guid>> IncidentAreaResolver { get; init; }

    public IncidentLocation Location { get; init; }

    public string EntityName {get; init; }
}
