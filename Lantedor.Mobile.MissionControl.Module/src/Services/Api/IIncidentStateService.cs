/*
 * Returns incident states as a set, either all of them or only those matching a predicate.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentStateService
    {
        Task<ISet<State>> GetStatesAsync();

        Task<ISet<State>> GetStatesAsync(Func<State, bool> predicate);
    }
}
