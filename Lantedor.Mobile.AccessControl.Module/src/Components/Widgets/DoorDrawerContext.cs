/*
 * Resolves the doors behind a widget's managed items, gathers the cameras tied to those doors, and
 * builds privilege requests for both groups. An item may be a door entity or a map object that
 * holds only an entity id. GetMainEntitiesAsync re-fetches every door through EntityCache.
 * GetSecondaryEntitiesAsync uses a door item as given and passes each door to the camera
 * extractor. The two privilege methods expect the lists these lookups return: doors get door
 * privileges, cameras get camera privileges, and any other object is skipped. DoorWidgetBuilder
 * initializes the context before returning it, because the lookups go through the base class's
 * entity cache.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace;
using Lantedor.Workspace.Components;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.AccessControl.Components.Widgets;

/// <summary>
/// Implements IDrawerContext for the door controls.
/// </summary>
public sealed class DoorDrawerContext : DrawerContextBase
{
    /// <summary>
    /// Finds the cameras linked to a door; in this class only GetSecondaryEntitiesAsync calls it.
    /// </summary>
    private readonly ICameraExtractorService _cameraExtractorService;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="workspace">Workspace.</param>
    /// <param name="workspaceSecurityCenterClient">Workspace security center client.</param>
    /// <param name="cameraExtractorService">Camera extractor service.</param>
    /// <param name="context">Context.</param>
    /// <param name="resourcesProviderService">Resource service provider service.</param>
    /// <param name="threadService">The thread service.</param>
    public DoorDrawerContext(
        IWorkspace workspace,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        ICameraExtractorService cameraExtractorService,
        IWidgetViewContext context,
        IResourcesProviderService resourcesProviderService,
        IThreadService threadService)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
        _cameraExtractorService = cameraExtractorService;
    }

    /// <inheritdoc />
    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
    {
        // Null or empty input returns null, not an empty list, so callers must handle a null
        // result.
        if (items is null || !items.Any())
        {
            return null;
        }

        var result = new List<object>();
        foreach (var item in items)
        {
            IDoorEntity? door = null;

            // Check if the entity is a map object.
            if (item is IEntityMapObject mapObject)
            {
                // A map object carries only an id, so the door is looked up in the entity cache by
                // that id.
                door = await EntityCache.GetEntityAsync<IDoorEntity>(mapObject.EntityId);
            }
            else if (item is IDoorEntity entity)
            {
                // A door item is also re-fetched by its Id, so the result holds the cache's
                // instance rather than the object passed in.
                door = await EntityCache.GetEntityAsync<IDoorEntity>(entity.Id);
            }

            // Items that are neither doors nor map objects, or whose lookup gives null, are
            // dropped, so the result can be shorter than items or empty.
            if (door != null)
            {
                result.Add(door);
            }
        }

        return result;
    }

    /// <inheritdoc />
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        // Only IDoorEntity items get a request, so pass the list from GetMainEntitiesAsync, not
        // raw map objects.
        var privileges = new EntitiesPrivileges();
        foreach (var item in items)
        {
            if (item is IDoorEntity door)
            {
                privileges.AddRequest(door, PrivilegeHelper.DoorPrivileges);
            }
        }

        return privileges;
    }

    /// <inheritdoc />
    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities)
    {
        // Only ICameraEntity items, such as those from GetSecondaryEntitiesAsync, get a camera
        // privilege request.
        var privileges = new EntitiesPrivileges();
        foreach (var item in secondaryEntities)
        {
            if (item is ICameraEntity camera)
            {
                privileges.AddRequest(camera, PrivilegeHelper.CameraPrivileges);
            }
        }

        return privileges;
    }

    /// <inheritdoc />
    public override async Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items)
    {
        if (items is null || !items.Any())
        {
            return null;
        }

        var result = new List<object>();
        foreach (var item in items)
        {
            IDoorEntity? door = null;

            // Check if the entity is a map object.
            if (item is IEntityMapObject mapObject)
            {
                door = await EntityCache.GetEntityAsync<IDoorEntity>(mapObject.EntityId);
            }
            else if (item is IDoorEntity)
            {
                // Unlike GetMainEntitiesAsync, a door item here is used directly, with no cache
                // lookup.
                door = item as IDoorEntity;
            }

            if (door != null)
            {
                // Each door goes to the extractor alone in a one-element list, so a camera linked
                // to two doors is added once per door.
                result.AddRange(await _cameraExtractorService.ExtractCamerasAsync(new List<IDoorEntity> { door }));
            }
        }

        return result;
    }
}
