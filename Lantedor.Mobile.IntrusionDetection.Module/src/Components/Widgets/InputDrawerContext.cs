/*
 * Supplies a drawer with the entities behind the selected input items and the privileges to
 * request for them. Items may be map objects or input device entities; each is resolved by id
 * through EntityCache, and items of any other type are skipped. The main list holds each input
 * followed by the cameras that ICameraExtractorService finds for it, while the secondary list
 * holds the cameras returned by each intrusion input device's own GetCamerasAsync. The privilege
 * methods add requests only for input devices among the main items and only for cameras among the
 * secondary ones.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

public sealed class InputDrawerContext : DrawerContextBase
{
    private readonly ICameraExtractorService _cameraExtractorService;

    public override bool StayOpenOnBack => true;

    public InputDrawerContext(
        IWorkspace workspace,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        ICameraExtractorService cameraExtractorService,
        IWidgetViewContext context,
        IResourcesProviderService resourcesProviderService,
        IThreadService threadService)
        : base( workspace, workspaceSecurityCenterClient , context, resourcesProviderService, threadService)
    {
        _cameraExtractorService = cameraExtractorService;
    }

    public override async Task<IList<object>> GetMainEntitiesAsync( IList<object> items )
    {
        // Null or empty input returns null rather than an empty list; input whose items all fail
        // to resolve returns an empty list instead.
        if( items == null || !items.Any() )
        {
            return null;
        }

        var result = new List<object>();
        foreach( var item in items )
        {
            IInputDeviceEntity input = null;
            switch( item )
            {
                case IEntityMapObject mapObject:
                    input = await EntityCache.GetEntityAsync<IInputDeviceEntity>( mapObject.EntityId, true );
                    break;

                case IInputDeviceEntity entity:
                    // An item that is already an input entity is still fetched again from the
                    // cache by its id, unlike GetSecondaryEntitiesAsync, which uses such an item
                    // as it is.
                    input = await EntityCache.GetEntityAsync<IInputDeviceEntity>( entity.Id, true );
                    break;
            }

            if( input != null )
            {
                result.Add( input );
                // Cameras are extracted one input at a time, so each input's cameras follow it
                // directly in the result: input A, A's cameras, input B, B's cameras.
                result.AddRange( await _cameraExtractorService.ExtractCamerasAsync( new List<IInputDeviceEntity> { input } ) );
            }
        }

        return result;
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges( IList<object> items )
    {
        var entitiesPrivileges = new EntitiesPrivileges();

        foreach( var item in items )
        {
            switch( item )
            {
                // Only input devices get requests; cameras that GetMainEntitiesAsync placed in the
                // same list are passed over here.
                case IInputDeviceEntity entity:
                    entitiesPrivileges.AddRequest( entity, PrivilegeHelper.IntrusionInputDevicePrivileges );
                    break;
            }
        }

        return entitiesPrivileges;
    }

    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges( IList<object> secondaryEntities )
    {
        var entitiesPrivileges = new EntitiesPrivileges();

        foreach( var item in secondaryEntities )
        {
            switch( item )
            {
                case ICameraEntity entity:
                    entitiesPrivileges.AddRequest( entity, PrivilegeHelper.CameraPrivileges );
                    break;
            }
        }

        return entitiesPrivileges;
    }

    public override async Task<IList<object>> GetSecondaryEntitiesAsync( IList<object> items )
    {
        if( items == null || !items.Any() )
        {
            return null;
        }

        var result = new List<object>();
        foreach( var item in items )
        {
            IIntrusionInputDeviceEntity inputDevice = null;
            switch( item )
            {
                case IEntityMapObject mapObject:
                    inputDevice = await EntityCache.GetEntityAsync<IIntrusionInputDeviceEntity>( mapObject.EntityId, true );
                    break;

                case IIntrusionInputDeviceEntity entity:
                    inputDevice = entity;
                    break;
            }

            if( inputDevice != null )
            {
                result.AddRange( await inputDevice.GetCamerasAsync() );
            }
        }

        return result;
    }
}
