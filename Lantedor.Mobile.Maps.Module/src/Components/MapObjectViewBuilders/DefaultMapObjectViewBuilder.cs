/*
 * Turns map objects into views, but only for entity types the current client may show.
 * CreateViewsAsync keeps entity map objects that pass IsSupported and picks a polygon, text or
 * plain entity view for each. IsSupported first requires that DefaultMapObjectProvider provided
 * the object. It then accepts polygons, and text objects when the map service supports text.
 * Cameras and LPR objects are decided by a feature check alone. Alarms also need a privilege and
 * the alarms feature. Every other type must be in the per-instance type set, which the constructor
 * builds from the static base set.
 */
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Maps.Components.MapObjectProviders;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Components.MapObjectViewBuilders;

public sealed class DefaultMapObjectViewBuilder : IMapObjectViewBuilder
{
    /// <summary>
    /// Base entity types, filled once by the static constructor and shared by all instances.
    /// </summary>
    private static readonly HashSet<Guid> SupportedTypes;
    /// <summary>
    /// Final lookup set for IsSupported. The constructor replaces the empty initializer with a copy
    /// of SupportedTypes, plus ActionPlan when the automation flag is on.
    /// </summary>
    private readonly HashSet<Guid> SupportedTypesWithFeatureFlag = [];

    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    private readonly IMapService _mapService;

    private static readonly Guid ComponentId;

    public Guid UniqueId { get { return ComponentId; } }

    public int Priority => 0;

    static DefaultMapObjectViewBuilder()
    {
        SupportedTypes = new HashSet<Guid>();
        ComponentId = new Guid("{D28089E2-0292-4443-90C0-5548A10298BE}");

        SupportedTypes.Add(EntityTypeId.Camera);
        SupportedTypes.Add(EntityTypeId.Sequence);
        SupportedTypes.Add(EntityTypeId.Door);
        SupportedTypes.Add(EntityTypeId.LPRUnit);
        SupportedTypes.Add(EntityTypeId.TileLayout);
        SupportedTypes.Add(EntityTypeId.TilePlugin);
        SupportedTypes.Add(EntityTypeId.Alarm);
        SupportedTypes.Add(EntityTypeId.Macro);
    }

    public DefaultMapObjectViewBuilder(IMapService mapService, IFeatureFlagService featureFlagService, IWorkspaceSecurityCenterClient scClient)
    {
        _workspaceSecurityCenterClient = scClient;
        _mapService = mapService;

        // Copying keeps the ActionPlan addition local to this instance, so the static set shared
        // by other instances is not changed.
        SupportedTypesWithFeatureFlag = new HashSet<Guid>(SupportedTypes);

        // The flag is read only here, so a later change to it does not affect an instance that
        // already exists.
        if (featureFlagService.IsFlagEnabled(global::Lantedor.Client.FeatureFlags.AutomationMapObject))
        {
            SupportedTypesWithFeatureFlag.Add(EntityTypeId.ActionPlan);
        }
    }

    /// <summary>
    /// The work is synchronous, and the finished list is wrapped with Task.FromResult. Objects that
    /// are not IEntityMapObject, or that fail IsSupported, produce no view.
    /// </summary>
    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        List<IMapObjectView> views = new();

        foreach (IMapObject mapObject in mapObjects)
        {
            if (mapObject is IEntityMapObject emo)
            {
                if (IsSupported(emo))
                {
                    // The checks run in order, so an object that implements both the polygon and
                    // text interfaces gets a PolygonMapObjectView.
                    if (mapObject is IPolygonMapObject polygon)
                    {
                        views.Add(new PolygonMapObjectView(_mapService, polygon));
                    }
                    else if (mapObject is ITextMapObject textMapObject)
                    {
                        views.Add(new TextMapObjectView(_mapService, textMapObject));
                    }
                    else
                    {
                        views.Add(new EntityMapObjectView(_mapService, emo));
                    }
                }
            }
        }

        return Task.FromResult<IList<IMapObjectView>>(views);
    }

    private bool IsSupported(IEntityMapObject? mapObject)
    {
        if (!DefaultMapObjectProvider.Provided(mapObject))
            return false;

        if (mapObject is null)
            return false;

        if (mapObject is IPolygonMapObject)
            return true;

        // If _mapService is null, this test is false, and a text object falls through to the
        // entity-type checks below.
        if ((_mapService?.IsMapObjectTypeSupported(EntityTypeId.Text) ?? false) && mapObject is ITextMapObject)
            return true;

        // An alarm must pass both the privilege and the feature checks. It then still goes through
        // the set lookup at the end, where Alarm is present.
        if (mapObject.Type == EntityTypeId.Alarm)
        {
            if (!_workspaceSecurityCenterClient.IdentityClaims.GrantedPrivileges.Contains(new Guid("{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}")))
                return false;
            if (!_workspaceSecurityCenterClient.FeatureManager.IsEnabled(KnownFeatures.AlarmsId))
                return false;
        }
        else if (mapObject.Type == EntityTypeId.LPRUnit || mapObject.Type == EntityTypeId.LPRDevice)
        {
            // The feature result is returned directly and the type set is skipped, so LPRDevice
            // can be accepted even though it is not in the set.
            return _workspaceSecurityCenterClient.FeatureManager.IsEnabled(KnownFeatures.LicensePlateManagementId);
        }
        else if (mapObject.Type == EntityTypeId.Camera)
        {
            // Camera is also decided only by the mobile video feature, not by the set.
            return _workspaceSecurityCenterClient.FeatureManager.IsEnabled(KnownFeatures.MobileVideoId);
        }

        return SupportedTypesWithFeatureFlag.Contains(mapObject.Type);
    }

    /// <summary>
    /// The builder holds nothing that needs releasing.
    /// </summary>
    public void Dispose()
    {
    }
}
