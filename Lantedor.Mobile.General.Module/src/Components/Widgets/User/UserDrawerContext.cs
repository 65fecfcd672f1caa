/*
 * Turns the items a widget manages into the entities its drawer shows and the privileges needed to
 * show them. Main entities are users, or mobile applications looked up from map objects, all
 * fetched through EntityCache. Secondary entities are the cameras of the video unit that each
 * mobile application points to, reached either from an application entity or through a map object.
 * Main entities need no privilege, while each camera requests the camera privilege set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.General.Components.Widgets.User;

public sealed class UserDrawerContext : DrawerContextBase
{
    public UserDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context,
        IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context,
        resourcesProviderService, threadService)
    {

    }

    public override async Task<IList<object>?> GetMainEntitiesAsync(IList<object>? entities)
    {
        // A null or empty input gives null rather than an empty list; otherwise the result is a
        // list, possibly empty, in input order.
        if (entities == null || !entities.Any())
            return null;

        List<object> result = new();
        foreach (var item in entities)
        {
            // Users are read again from the cache by Id, so the result holds what the cache
            // returns for that Id; items of any other type are skipped.
            if (item is IUserEntity ue)
            {
                var user = await EntityCache.GetEntityAsync<IUserEntity>(ue.Id);
                result.Add(user);
            }
            else if (item is IEntityMapObject mapObject)
            {
                // A map object adds the mobile application that its EntityId names, but only if
                // the cache finds one.
                var mobileAppEntity = await EntityCache.GetEntityAsync<IMobileApplicationEntity>(mapObject.EntityId);
                if (mobileAppEntity != null)
                {
                    result.Add(mobileAppEntity);
                }
            }
        }

        return result;
    }

    public override async Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items)
    {
        List<object> result = new();
        foreach (var item in items)
        {
            if (item is IMobileApplicationEntity mobileApp)
            {
                var videoUnit = await EntityCache.GetEntityAsync<IVideoUnitEntity>(mobileApp.MobileVideoUnitId);
                if (videoUnit != null)
                {
                    // The cameras of every video unit go into one flat list; if two items resolve
                    // to the same unit, its cameras appear twice.
                    var cameras = await videoUnit.GetCamerasAsync(new QueryFilter("*"));
                    if (cameras != null)
                    {
                        foreach (var camera in cameras)
                        {
                            result.Add(camera);
                        }
                    }
                }
            }
            else if (item is IEntityMapObject mapObject)
            {
                // Map objects take the same path as application entities, with one extra lookup
                // from EntityId to the mobile application first.
                var mobileAppEntity = await EntityCache.GetEntityAsync<IMobileApplicationEntity>(mapObject.EntityId);
                if (mobileAppEntity != null)
                {
                    var videoUnit = await EntityCache.GetEntityAsync<IVideoUnitEntity>(mobileAppEntity.MobileVideoUnitId);
                    if (videoUnit != null)
                    {
                        var cameras = await videoUnit.GetCamerasAsync(new QueryFilter("*"));
                        if (cameras != null)
                        {
                            foreach (var camera in cameras)
                            {
                                result.Add(camera);
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        return new EntitiesPrivileges { RequireNoPrivileges = true };
    }

    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities)
    {
        var result = new EntitiesPrivileges();

        foreach (var secondaryEntity in secondaryEntities)
        {
            if (secondaryEntity is ICameraEntity)
            {
                // Only cameras add requests, so input with no cameras gives a result that carries
                // no requests.
                result.AddRequest((IEntity)secondaryEntity, PrivilegeHelper.CameraPrivileges);
            }
        }

        return result;
    }
}
