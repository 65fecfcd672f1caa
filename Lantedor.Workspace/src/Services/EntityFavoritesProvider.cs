using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Favorites of one kind of entity: the user's favorites whose type the provider handles,
/// downloaded with <see cref="EntityFavoritesFields"/>.
/// </summary>
public abstract class EntityFavoritesProvider<TEntity> : IEntityFavoritesProvider
    where TEntity : class, IEntity
{
    private readonly IUserFavoritesService _userFavoritesService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityClient;
    private readonly ILogger _logger;

    protected EntityFavoritesProvider(IUserFavoritesService userFavoritesService, IWorkspaceSecurityCenterClient workspaceSecurityClient, ILogger logger)
    {
        _userFavoritesService = userFavoritesService;
        _workspaceSecurityClient = workspaceSecurityClient;
        _logger = logger;
    }

    /// <summary>
    /// Gets or sets the fields downloaded with each favorite.
    /// </summary>
    protected string[] EntityFavoritesFields { get; set; } = ["Id"];

    /// <inheritdoc />
    public abstract ISet<string> GetSupportedEntityTypes();

    /// <inheritdoc />
    public async Task<IEnumerable<IEntity>> GetFavoritesAsync()
    {
        // No favorites means no request to the server.
        var favoriteIds = (await _userFavoritesService.GetFavoritesAsync().ConfigureAwait(false)).ToList();
        if (favoriteIds.Count == 0)
        {
            return [];
        }

        try
        {
            // EntityType is always downloaded because the filter below reads it. Union drops
            // duplicates, so ["Id", "Name"] gives ["Id", "Name", "EntityType"].
            var fields = EntityFavoritesFields.Union(["EntityType"]).ToArray();
            var entities = await _workspaceSecurityClient.GetEntitiesAsync<IEntity>(favoriteIds, fields).ConfigureAwait(false);
            var supportedTypes = GetSupportedEntityTypes();
            // An entity must be a TEntity and also be of a handled type.
            return entities.Where(entity => entity is TEntity && supportedTypes.Contains(entity.EntityType)).ToList();
        }
        catch (Exception exception)
        {
            // Any failure gives an empty list rather than an exception.
            _logger?.LogError(exception, "The favorites could not be downloaded");
            return [];
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
