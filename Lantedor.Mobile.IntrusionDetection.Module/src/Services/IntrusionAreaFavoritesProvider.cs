/*
 * Favorites provider for intrusion area entities, built on the shared entity favorites base.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal sealed class IntrusionAreaFavoritesProvider : EntityFavoritesProvider<IIntrusionAreaEntity>, IIntrusionAreaFavoritesProvider
{
    public IntrusionAreaFavoritesProvider(IUserFavoritesService userFavoritesService, IWorkspaceSecurityCenterClient workspaceSecurityClient, ILogger<IntrusionAreaFavoritesProvider>? logger)
        : base(userFavoritesService, workspaceSecurityClient, logger)
    {
        // These field names are handed to the base for favorite areas: the Id plus arming state
        // and alarm state.
        EntityFavoritesFields = new[]
        {
            "Id",
            "ArmingState",
            "AlarmState"
        };
    }

    /// <summary>
    /// Matches only the IntrusionAreas entity type name.
    /// </summary>
    public override ISet<string> GetSupportedEntityTypes() => new HashSet<string> { "IntrusionAreas" };
}
