/*
 * Supplies the drawer data for a widget that lists the entities tied to one map polygon. It
 * reports that no privileges are needed and narrows the selected items down to polygon entity map
 * objects. MultipleEntitiesWidgetBuilder creates and initializes it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Components.Widgets
{
    public sealed class MultipleEntitiesDrawerContext : DrawerContextBase
    {
        public MultipleEntitiesDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
        }

        /// <summary>
        /// Marks the result as requiring no privileges and lists no privilege data, rather than
        /// deriving privileges from the items.
        /// </summary>
        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
            => new EntitiesPrivileges { PrivilegeData = Array.Empty<EntityPrivilegeData>(), RequireNoPrivileges = true };


        public override Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
        {
            // Empty or null input yields a completed task with a null list, so callers must check
            // the result for null.
            if (items == null || !items.Any()) return Task.FromResult<IList<object>>(null);

            IList<object> result = new List<object>();

            foreach (var item in items)
            {
                // An item is kept only if it is both an IEntityMapObject and an IPolygonMapObject.
                // Other items are dropped silently, so the list can come back empty even when the
                // input was not.
                if (item is IEntityMapObject mapEntity && mapEntity is IPolygonMapObject)
                {
                    result.Add(mapEntity);
                }
            }

            return Task.FromResult(result);
        }
    }
}
