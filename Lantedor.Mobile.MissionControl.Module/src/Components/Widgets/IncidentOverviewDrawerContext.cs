/*
 * Supplies the incident drawer. Main items pass through unchanged and need no privileges, while
 * secondary items are videos taken from the incident's location entity. GetSecondaryEntitiesAsync
 * finds the incident, fetches its location entity with a few extra fields, and asks the video
 * extractor for videos from ten seconds before the trigger time. GetSecondaryEntitiesPrivileges
 * then requests camera privileges for each camera or video among the secondary items.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Maps;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace;
using ICameraEntity = Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraEntity;

namespace Lantedor.Mobile.MissionControl.Components.Widgets;

public sealed class IncidentOverviewDrawerContext : DrawerContextBase {
    public override bool StayOpenOnBack => true;

    private readonly IVideoWidgetDataExtractorService _videosExtractorService;

    public IncidentOverviewDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IVideoWidgetDataExtractorService videosExtractorService, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService) {
        _videosExtractorService = videosExtractorService;
    }

    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items) {
        // Returns the same list it was given.
        return await Task.FromResult(items);
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items) {
        // Empty privilege data with RequireNoPrivileges set, so main items are never gated.
        return new EntitiesPrivileges { PrivilegeData = Array.Empty<EntityPrivilegeData>(), RequireNoPrivileges = true };
    }

    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities) {
        var entitiesPrivilege = new EntitiesPrivileges();

        // Cameras are requested directly and videos through their Camera; items of any other type
        // add no request.
        foreach (var entity in secondaryEntities) {
            if (entity is ICameraEntity cameraEntity) {
                entitiesPrivilege.AddRequest(cameraEntity, PrivilegeHelper.CameraPrivileges);
            }
            else if (entity is VideoWidgetData video) {
                entitiesPrivilege.AddRequest(video.Camera, PrivilegeHelper.CameraPrivileges);
            }
        }

        return entitiesPrivilege;
    }

    public override async Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items) {
        // An IIncidentItem is preferred; otherwise the incident of the first McIncidentMapObject
        // is used.
        var incident = items.OfType<IIncidentItem>().FirstOrDefault();
        incident ??= (items.OfType<McIncidentMapObject>().FirstOrDefault())?.Incident;

        IEntity? entity = null;
        if (incident?.LocationEntity is not null) {
            // The extra names ask for those fields on the fetched entity.
            entity = await WorkspaceSecurityCenterClient.GetEntityAsync<IEntity>(incident.LocationEntity.Id, "AlarmVideoMode", "AlarmId", "SourceId", "TriggerTime");
        }

        // Null when there is no incident, no location entity, or the fetch returns null; for a
        // trigger at 12:00:10, the seek time is 12:00:00.
        return entity is not null ? (await _videosExtractorService.ExtractVideosAsync(new List<object> { entity }, (incident!.TriggerTime - TimeSpan.FromSeconds(10)))).Cast<object>().ToList() : null;
    }
}
