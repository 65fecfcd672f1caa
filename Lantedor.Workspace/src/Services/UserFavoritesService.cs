/*
 * Reads and changes the signed-in user's favorite entities on the server. Additions and removals
 * each drop duplicate ids and then go through ChangeAsync. ChangeAsync sends one REST request per
 * id and stops at the first one that fails. FavoritesChanged is raised only when every request
 * succeeded. Every call takes the user id from the client's identity claims, so without one the
 * read gives an empty list and any change fails.
 */
using System.Net;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Services;

/// <summary>
/// The signed-in user's favorites, kept on the server in the user's "Favorites" relation; a user
/// has at most <see cref="MaxFavorites"/> of them.
/// </summary>
public sealed class UserFavoritesService : IUserFavoritesService
{
    /// <summary>
    /// The number of favorites a user may have.
    /// </summary>
    public const int MaxFavorites = 30;

    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly ILogger<UserFavoritesService> _logger;

    public UserFavoritesService(IWorkspaceSecurityCenterClient client, ILogger<UserFavoritesService> logger)
    {
        _client = client;
        _logger = logger;
    }

    /// <inheritdoc />
    public event EventHandler<UserFavoritesChangedArgs> FavoritesChanged;

    /// <inheritdoc />
    public async Task<IEnumerable<Guid>> GetFavoritesAsync()
    {
        // With no identity claims or no user id, the result is an empty list rather than a
        // failure.
        if (_client.IdentityClaims?.UserId is not Guid userId)
        {
            return [];
        }

        var user = await _client.GetEntityAsync<IUserEntity>(userId, "Id").ConfigureAwait(false);
        var favorites = user == null ? null : await user.GetFavoritesAsync().ConfigureAwait(false);
        // Null entities in the relation are skipped, and a missing user or relation gives an empty
        // list.
        return favorites?.Where(entity => entity != null).Select(entity => entity.Id).ToList() ?? [];
    }

    /// <inheritdoc />
    public Task<FavoriteOperationResult> AddFavoriteAsync(Guid entityId) => AddFavoritesAsync([entityId]);

    /// <inheritdoc />
    public async Task<FavoriteOperationResult> AddFavoritesAsync(IEnumerable<Guid> entityIds)
    {
        var current = (await GetFavoritesAsync().ConfigureAwait(false)).ToHashSet();
        // Only ids that aren't already favorites count toward the limit. With 28 favorites, adding
        // [a, b, a, existing] gives added = [a, b], and 28 + 2 = 30 passes; a third new id would
        // make 31, and nothing would be sent.
        var added = entityIds.Where(id => !current.Contains(id)).Distinct().ToList();
        if (current.Count + added.Count > MaxFavorites)
        {
            return FavoriteOperationResult.ExceededMaxFavorites;
        }

        return await ChangeAsync(added, UserFavoritesChangeType.Added,
            (userId, id) => _client.Rest.ExecuteRequestAsync($"v2/Entities/{userId}/Favorites", "POST", new JObject { ["Id"] = id.ToString() }.ToString())).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public Task<FavoriteOperationResult> RemoveFavoriteAsync(Guid entityId) => RemoveFavoritesAsync([entityId]);

    /// <inheritdoc />
    public Task<FavoriteOperationResult> RemoveFavoritesAsync(IEnumerable<Guid> entityIds)
    {
        // Removal skips both the limit check and the read of the current list, so ids that aren't
        // favorites are still sent as DELETE requests.
        return ChangeAsync(entityIds.Distinct().ToList(), UserFavoritesChangeType.Removed,
            (userId, id) => _client.Rest.ExecuteRequestAsync($"v2/Entities/{userId}/Favorites/{id}", "DELETE", null));
    }

    private async Task<FavoriteOperationResult> ChangeAsync(IReadOnlyCollection<Guid> entityIds, UserFavoritesChangeType changeType,
        Func<Guid, Guid, Task<IRestResponse>> change)
    {
        if (_client.IdentityClaims?.UserId is not Guid userId)
        {
            return FavoriteOperationResult.Failure;
        }

        try
        {
            // Requests go one at a time, so a failure partway leaves the earlier ones applied on
            // the server and raises no event.
            foreach (var entityId in entityIds)
            {
                var response = await change(userId, entityId).ConfigureAwait(false);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogWarning("Favorite {entity} not changed: {status}", entityId, response.StatusCode);
                    return FavoriteOperationResult.Failure;
                }
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The favorites could not be changed");
            return FavoriteOperationResult.Failure;
        }

        // An empty list sends nothing and still succeeds, but it raises no event.
        if (entityIds.Count > 0)
        {
            FavoritesChanged?.Invoke(this, new UserFavoritesChangedArgs(changeType, entityIds));
        }

        return FavoriteOperationResult.Success;
    }
}
