/*
 * Gives callers the map engines that the current security center connection supports, chosen from
 * all engine implementations passed to the constructor. The full injected set is kept as is and
 * filtered again on every request, so each result reflects the client's state at the time of the
 * call.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lantedor.Mobile.Maps.Services
{
    internal class MapEngineService : IMapEngineService
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IEnumerable<IMapEngineImplementation> _allMapEngines;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="scClient">The workspace security center client.</param>
        /// <param name="allMapEngines">The list of map engines.</param>
        public MapEngineService(IWorkspaceSecurityCenterClient scClient, IEnumerable<IMapEngineImplementation> allMapEngines)
        {
            _workspaceSecurityCenterClient = scClient;
            _allMapEngines = allMapEngines;
        }

        /// <inheritdoc />
        public IReadOnlyCollection<IMapEngineImplementation> GetMapEngines()
        {
            // Support is checked against each engine's runtime type, not the instance; the
            // filtered list is copied and wrapped so callers cannot change it.
            var availableServices = _allMapEngines.Where(x => x.GetType().IsSupported(_workspaceSecurityCenterClient)).ToList();
            return new ReadOnlyCollection<IMapEngineImplementation>(availableServices);

        }
    }
}
