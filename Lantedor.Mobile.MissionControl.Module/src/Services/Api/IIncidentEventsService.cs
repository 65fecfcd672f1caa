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
    /// Paged by offset and limit; done tells whether this page is the last one.
    /// </summary>
    Task<(bool done, IList<IncidentEvent> items)> GetEvents(Guid incidentId, int offset, int limit);
}
