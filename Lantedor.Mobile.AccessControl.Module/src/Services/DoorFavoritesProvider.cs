using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Provides functionality for managing and retrieving favorite doors.
    /// </summary>
    /// <remarks>
    /// This class extends <see cref="EntityFavoritesProvider{TEntity}"/> to include specific
    /// functionality for handling door entities. It allows for adding, retrieving, and removing
    /// favorite doors, as well as checking if an entity is marked as a favorite.
    /// </remarks>
    internal sealed class DoorFavoritesProvider : Workspace.Services.EntityFavoritesProvider<IDoorEntity>, IDoorFavoritesProvider
    {
        /// <summary>
        /// Entity type names this provider answers for; GetSupportedEntityTypes hands back this set
        /// itself, not a copy.
        /// </summary>
        private readonly HashSet<string> _supportedTypes = ["Doors"];

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorFavoritesProvider"/> class.
        /// </summary>
        public DoorFavoritesProvider(
            Workspace.Services.IUserFavoritesService userFavoritesService,
            IWorkspaceSecurityCenterClient workspaceSecurityClient,
            ILogger<DoorFavoritesProvider> logger
            ) : base(userFavoritesService, workspaceSecurityClient, logger)
        {
            // In this circumstance, we only need or want the DoorId to make requests using the REST API.
            EntityFavoritesFields = [nameof(IDoorEntity.Id)];
        }

        /// <inheritdoc/>
        public override ISet<string> GetSupportedEntityTypes() => _supportedTypes;
    }
}
