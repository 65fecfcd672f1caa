/*
 * Merges the favorites of every registered entity favorites provider into one list with no
 * duplicates, sorted by name. The supported types are the union of the providers' types, with a
 * null set counting as empty. One provider failing does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Gathers the favorites of the entity favorites providers the loaded modules registered.
/// </summary>
public sealed class FavoritesProviderService : AggregatedService<IEntityFavoritesProvider>, IFavoritesProviderService
{
    private readonly ILogger<FavoritesProviderService> _logger;

    public FavoritesProviderService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator, ILogger<FavoritesProviderService> logger)
        : base(aggregatedServiceAddedEvent, serviceLocator)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public ISet<string> GetSupportedEntityTypes() =>
        AggregatedServiceItems.SelectMany(provider => provider.GetSupportedEntityTypes() ?? new HashSet<string>()).ToHashSet();

    /// <inheritdoc />
    public async Task<IList<IEntity>> GetFavoritesAsync()
    {
        var favorites = new List<IEntity>();
        foreach (var provider in AggregatedServiceItems)
        {
            try
            {
                // Null entities are dropped before merging.
                favorites.AddRange((await provider.GetFavoritesAsync().ConfigureAwait(false)).Where(entity => entity != null));
            }
            catch (Exception exception)
            {
                // A provider that throws is logged and skipped, so its favorites are missing from
                // the result but the call still succeeds.
                _logger.LogError(exception, "The favorites of {Provider} could not be read", provider.GetType().Name);
            }
        }

        // The first entity seen for each Id is kept, in provider order, then names are sorted
        // case-insensitively in the current culture; for example, "beta", "Alpha" and "alpha"
        // (with a repeated Id) come out as "Alpha", "beta".
        return favorites
            .GroupBy(entity => entity.Id)
            .Select(group => group.First())
            .OrderBy(entity => entity.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }
}
