using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// The favorites of the user across the modules: each module provides those of its entity types.
/// </summary>
public interface IFavoritesProviderService
{
    /// <summary>
    /// Gets the entity types some module can have as favorites.
    /// </summary>
    ISet<string> GetSupportedEntityTypes();

    /// <summary>
    /// Gets the user's favorites, by name.
    /// </summary>
    Task<IList<IEntity>> GetFavoritesAsync();
}
