/*
 * Backs the drawer shown for a selected intrusion area. Selected items, whether map objects or
 * area entities, are turned into area entities from the entity cache, which become the main
 * entities. The cameras linked to those areas, found through the camera extractor service, become
 * the secondary entities. Both groups get privilege requests: area privileges for the areas and
 * camera privileges for the cameras. StayOpenOnBack is true for this drawer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    public sealed class IntrusionAreaDrawerContext : DrawerContextBase
    {
        public override bool StayOpenOnBack => true;

        private readonly ICameraExtractorService _cameraExtractorService;

        public IntrusionAreaDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, ICameraExtractorService cameraExtractorService, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
            _cameraExtractorService = cameraExtractorService;
        }


        /// <summary>
        /// Retrieves the primary entities to subscribe to changes
        /// </summary>
        /// <param name="items">The selected MapObjects</param>
        /// <returns>Selected Areas</returns>
        public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
        {
            // A null or empty input yields null rather than an empty list, so callers must handle
            // null.
            if (items == null || !items.Any()) return null;

            var result = new List<object>();
            foreach (var item in items)
            {
                IIntrusionAreaEntity area = null;
                switch (item)
                {
                    case IEntityMapObject mapObject:
                        // Map objects are resolved through their EntityId. A result is added only
                        // if the cache returns an area.
                        area = await EntityCache.GetEntityAsync<IIntrusionAreaEntity>(mapObject.EntityId);
                        break;
                    case IIntrusionAreaEntity intrusionArea:
                        // An area passed in directly is fetched again by Id, so the returned
                        // object is the cache's instance rather than the one supplied.
                        area = await EntityCache.GetEntityAsync<IIntrusionAreaEntity>(intrusionArea.Id);
                        break;
                }

                // Items that resolve to nothing, or are of other types, are skipped. For example,
                // three items with one unrecognized type give two areas.
                if (area != null)
                {
                    result.Add(area);
                }
            }

            return result;
        }

        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            var entitiesPrivileges = new EntitiesPrivileges();
            foreach (var item in items)
            {
                // Only area entities produce requests, so map objects in items are ignored. This
                // matches the list that GetMainEntitiesAsync returns.
                if (item is IIntrusionAreaEntity entity)
                {
                    entitiesPrivileges.AddRequest(entity, Lantedor.Workspace.SecurityCenterClient.PrivilegeHelper.IntrusionAreaPrivileges);
                }
            }

            return entitiesPrivileges;
        }

        public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities)
        {
            var entitiesPrivileges = new EntitiesPrivileges();
            foreach (var item in secondaryEntities)
            {
                // Items other than cameras get no privilege request.
                if (item is ICameraEntity entity)
                {
                    entitiesPrivileges.AddRequest(entity, Lantedor.Workspace.SecurityCenterClient.PrivilegeHelper.CameraPrivileges);
                }
            }

            return entitiesPrivileges;
        }

        public override async Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items)
        {
            // As with the main entities, null or empty input returns null.
            if (items == null || !items.Any()) return null;

            var result = new List<object>();
            foreach (var item in items)
            {
                Lantedor.Sdk.Rest.Client.Client.Interfaces.IIntrusionAreaEntity area = null;
                switch (item)
                {
                    case Lantedor.Workspace.Components.Maps.IEntityMapObject mapObject:
                        area = await EntityCache.GetEntityAsync<Lantedor.Sdk.Rest.Client.Client.Interfaces.IIntrusionAreaEntity>(mapObject.EntityId);
                        break;
                    case Lantedor.Sdk.Rest.Client.Client.Interfaces.IIntrusionAreaEntity entity:
                        // Unlike GetMainEntitiesAsync, an area passed in directly is used as is,
                        // with no cache lookup.
                        area = entity;
                        break;
                }

                if (area != null)
                {
                    // The extractor is called once per area with a one-item list, and its cameras
                    // are appended in order. Nothing here removes a camera that appears for two
                    // areas.
                    result.AddRange(await _cameraExtractorService.ExtractCamerasAsync(
                        new List<IIntrusionAreaEntity>() { area }));
                }
            }

            return result;
        }
    }
}
