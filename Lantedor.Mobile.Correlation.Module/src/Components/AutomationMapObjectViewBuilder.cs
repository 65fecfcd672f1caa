/*
 * Builds map views for map objects. CreateViewsAsync keeps only the AutomationMapObject instances,
 * wraps each one in an AutomationMapObjectView, and skips every other object. If no input object
 * qualifies, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Correlation.Components
{
    internal sealed class AutomationMapObjectViewBuilder : IMapObjectViewBuilder
    {
        public static readonly Guid ComponentId = new Guid("{0D418C5E-2CE9-41D7-B60D-F94A6E2BFB13}");

        public int Priority => 0;

        public Guid UniqueId => ComponentId;

        public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
        {
            var views = new List<IMapObjectView>();
            foreach (var mapObject in mapObjects)
            {
                if (mapObject is AutomationMapObject automationMapObject)
                {
                    var view = new AutomationMapObjectView(automationMapObject);
                    views.Add(view);
                }
            }
            // No asynchronous work happens here. The list is returned as an already completed
            // task, typed as IList to match the interface.
            return Task.FromResult<IList<IMapObjectView>>(views);
        }

        /// <summary>
        /// The builder holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
