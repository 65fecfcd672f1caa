/*
 * Contract for starting the incident trigger flow: a capability flag and three navigation
 * overloads, taking a location with bounds and an area resolver, a location with an entity name,
 * or an optional location.
 */
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Services
{
    public interface IIncidentTriggerService
    {
        bool CanTriggerIncident { get; }

        Task NavigateToTriggerIncidentAsync(IncidentLocation incidentLocation, GeoBoundsSize geoBoundsSize, Func<CancellationToken, Task<Guid>> incidentAreaResolver);

        Task NavigateToTriggerIncidentAsync(IncidentLocation incidentLocation, string entityName);

        Task NavigateToTriggerIncidentAsync(IncidentLocation incidentLocation = null);
    }
}
