using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services.Role;

/// <summary>
/// Tells which entities the role's features let the application show.
/// </summary>
public static class RoleFeatureServiceExtensions
{
    private static readonly Guid CorrelationFeatureId = new("{75EFFFF2-500C-45BB-9C39-2A86BB5BFBA7}");

    /// <summary>
    /// The feature each kind of entity needs; kinds not listed need none.
    /// </summary>
    private static readonly Dictionary<string, Guid> FeatureByEntityType = new()
    {
        ["LprUnits"] = KnownFeatures.LicensePlateManagementId,
        ["Patrollers"] = KnownFeatures.LicensePlateManagementId,
        ["Cameras"] = KnownFeatures.MobileVideoId,
        ["TileLayouts"] = KnownFeatures.MobileVideoId,
        ["Sequences"] = KnownFeatures.MobileVideoId,
        ["Alarms"] = KnownFeatures.AlarmsId,
        ["Correlation"] = CorrelationFeatureId,
        ["MCIncident"] = KnownFeatures.MissionControlId,
        ["Devices"] = KnownFeatures.IntrusionDetectionId,
        ["IntrusionAreas"] = KnownFeatures.IntrusionDetectionId,
    };

    /// <summary>
    /// Gets whether the feature that <paramref name="entity"/>'s kind needs is enabled; false for
    /// no entity.
    /// </summary>
    public static bool IsEntitySupported(this IRoleFeatureService roleFeatureService, IEntity entity)
    {
        if (entity == null)
        {
            return false;
        }

        return entity.EntityType == null
               || !FeatureByEntityType.TryGetValue(entity.EntityType, out var featureId)
               || roleFeatureService.IsEnabled(featureId);
    }
}
