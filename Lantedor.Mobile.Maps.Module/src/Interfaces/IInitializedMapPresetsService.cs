/*
 * Preset operations for one map, obtained through IMapPresetsService.ForMap: presence check,
 * default view, favorites, full preset list and setting a favorite.
 */
using System.Collections.ObjectModel;
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Maps.Interfaces;

public interface IInitializedMapPresetsService : IMapPresetsService
{
    Task<bool> HasPresetsAsync();
    Task<IBounds> GetDefaultViewAsync();
    Task<List<IBounds>> GetFavorites();
    Task<ObservableCollection<IBounds>> GetPresetsAsync();
    Task SetFavoriteAsync(IMapPresetItem preset);
}
