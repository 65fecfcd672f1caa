using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Components.Widgets;

/// <summary>
/// Works out which area entities the area panel shows for the selected map items.
/// </summary>
public sealed class AreaDrawerContext : DrawerContextBase
{
    #region Constructors

    public AreaDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
        : base(workspace, 
            workspaceSecurityCenterClient, 
            context, 
            resourcesProviderService, 
            threadService)
    {

    }

    #endregion

    #region Methods
    /// <inheritdoc />
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        // No privileges are needed to show the main entities.
        return new EntitiesPrivileges()
        {
            PrivilegeData = [],
            RequireNoPrivileges = true
        };
    }

    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
    {
        // Null or empty input yields a null list rather than an empty one.
        if (items is null || !items.Any())
            return default;

        var entities = new List<object>();

        foreach (var item in items)
        {
            //We have to get the entity from the item to be able to check the links
            if (item is IEntityMapObject entityMapObject && entityMapObject
                    is IPolygonMapObject polygonMapObject)
            {
                var entity = entityMapObject.Entity;

                var entityLinks = polygonMapObject.Links;
                // This awaits all async lookups together. Links
                // whose area is not found or has an empty Link are dropped. The filter is lazy and
                // runs again on each Any, Count and First.
                var linkedEntities = entityLinks is null ? null : (await Task.WhenAll(entityLinks
                .Select(link => EntityCache.GetEntityAsync<IAreaEntity>(link, true))))
                .Where(entity => entity is not null && entity.Link != Guid.Empty);

                // The entity itself is added when it is already an area and no linked area carries
                // a map link.
                var hasEntityLinks = entity is IAreaEntity && (linkedEntities is null || !linkedEntities.Any());
                // With no entity on the object, it uses the linked area, but only when exactly one
                // link qualifies.
                var doesEntityContainOnlyOneLink = entity is null && linkedEntities is not null && linkedEntities.Count() == 1;

                //We add the IEntity as it does not have the link to a map which is the minimum information that we need to go on the map
                if (hasEntityLinks)
                {
                    entities.Add(entity);
                }
                //On the other hand we add the IAreaEntity which is the one with the link to the map as we need
                if (doesEntityContainOnlyOneLink)
                {
                    var areaEntity = linkedEntities!.First();

                    if (areaEntity is not null)
                        entities.Add(areaEntity);
                }
            }

            // Plain area entities pass through unchanged.
            if (item is IAreaEntity)
                entities.Add(item);
        }

        return entities;
    }
    #endregion
}
