/*
 * Resolves the items a video widget shows and the privileges to request for them.
 * GetMainEntitiesAsync maps map objects and camera entities to cameras read from the entity cache,
 * and passes VideoWidgetData items through unchanged. GetMainEntitiesPrivileges requests camera
 * privileges for each camera, or for the camera carried by each VideoWidgetData.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.Video.Components.Widgets;

public sealed class VideoDrawerContext : DrawerContextBase
{
    public VideoDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
    {
        // Null or empty input gives null, not an empty list.
        if (items is null || !items.Any()) return null;

        List<object> result = [];

        foreach (var item in items)
        {
            // Reset for each item so a camera from an earlier iteration is not added again.
            ICameraEntity camera = null;

            switch (item)
            {
                case IEntityMapObject mapObject:
                    // A map object is resolved by its EntityId. If the cache returns null, the
                    // item is dropped.
                    camera = await EntityCache.GetEntityAsync<ICameraEntity>(mapObject.EntityId);
                    break;
                case ICameraEntity entity:
                    // Camera entities are re-read from the cache by Id rather than used as passed.
                    camera = await EntityCache.GetEntityAsync<ICameraEntity>(entity.Id);
                    break;
                // Widget data is kept as is. Items of any other type are skipped.
                case VideoWidgetData widgetData:
                    result.Add(item);
                    break;
            }

            if (camera is not null)
            {
                result.Add(camera);
            }
        }
        return result;
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        var entitiesPrivileges = new EntitiesPrivileges();

        // There is no null check here, so a null list throws when enumerated.
        foreach (var item in items)
        {
            if (item is VideoWidgetData data)
            {
                // For widget data, privileges are requested for its Camera property.
                entitiesPrivileges.AddRequest(data.Camera, PrivilegeHelper.CameraPrivileges);
            }
            if (item is ICameraEntity cameraEntity)
            {
                entitiesPrivileges.AddRequest(cameraEntity, PrivilegeHelper.CameraPrivileges);
            }
        }

        return entitiesPrivileges;
    }
}
