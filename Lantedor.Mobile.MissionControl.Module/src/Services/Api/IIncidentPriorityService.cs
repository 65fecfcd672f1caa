/*
 * Fetches the list of incident priorities asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentPriorityService
    {
        Task<IList<Priority>> GetPriorities();
    }
}
