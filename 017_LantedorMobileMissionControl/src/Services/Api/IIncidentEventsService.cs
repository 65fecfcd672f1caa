using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api;

public interface IIncidentEventsService
{
    /// <summary>
    /// All events of the given type for one incident.
    /// </summary>
    Task<IEnumerable<IncidentEvent>> GetEvents(Guid incidentId, IncidentEventType type);

    /// <summary>
    /// Paged by offset and limit; success is reported separately from the list.
    /// </summary>
    Task<(bool success, IList<IncidentEvent> events)> GetEvents(Guid incidentId, int offset, int limit);
}
