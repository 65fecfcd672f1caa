/*
 * Turns patroller map objects into map views: for each PatrollerMapObject, CreateViewsAsync builds
 * a PatrollerMapObjectView that shares the injected map service, and it skips objects of any other
 * type.
 */
using Lantedor.Mobile.AutoVu.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.AutoVu.Components.MapObjectViewBuilders
{
    public sealed class PatrollersMapObjectViewBuilder : IMapObjectViewBuilder
    {
        private readonly IMapService _mapService;

        private static readonly Guid ComponentId = new("{266D4A02-65C1-44A7-8AC3-88E267C5DD37}");

        /// <inheritdoc />
        public Guid UniqueId => ComponentId;

        /// <inheritdoc />
        public int Priority => 50;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollersMapObjectViewBuilder" /> class.
        /// </summary>
        public PatrollersMapObjectViewBuilder(IMapService mapService)
        {
            _mapService = mapService;
        }

        /// <inheritdoc />
        public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
        {
            // The work is synchronous: the list is returned as an already completed task, and
            // input without patroller objects gives an empty list.
            var views = new List<IMapObjectView>();

            foreach (var mapObject in mapObjects)
            {
                if (mapObject is PatrollerMapObject patrollerMapObject)
                {
                    views.Add(new PatrollerMapObjectView(_mapService, patrollerMapObject));
                }
            }

            return Task.FromResult<IList<IMapObjectView>>(views);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
