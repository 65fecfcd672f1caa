/*
 * Feeds the element selection page with the map presets of one map. Query resolves the presets
 * service scoped to that map, fetches the presets and the favorites, and keeps the presets whose
 * name contains the search text. It wraps each kept preset in a MapPresetSelectionView whose
 * favorite action calls UpdateFavoritesCommand, which saves the favorite through the service for
 * the preset's own map.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Maps.DataTemplates;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Maps.Data
{
    public class MapPresetsDelegateHandler : ElementSelectionPageDelegateBase
    {
        
        private Guid _mapId;
        private readonly IMapPresetsService _mapPresetService;

        /// <summary>
        /// Each read of this property creates a new selector instance.
        /// </summary>
        public override DataTemplateSelector ItemTemplateSelector =>
        new MapPresetsDataTemplateSelector();

        public MapPresetsDelegateHandler(Guid mapId)
        {
            _mapId = mapId;
            // The map id is the only available selection.
            AvailableSelection = new List<Guid>
            {
                mapId
            };
            _mapPresetService = InstanceResolver.Resolve<IMapPresetsService>();
        }

        /// <summary>
        /// Performs the asynchronous query operation.
        /// </summary>
        /// <param name="searchQuery">The search query string.</param>
        public override async Task<IList<IElementView>> Query(int page, string searchQuery, int pageSize)
        {     
            // A missing service, or a null scoped service on the next line, returns null rather
            // than an empty list.
            if (_mapPresetService == null) return null;

            IInitializedMapPresetsService? initializedMapPresetsService = _mapPresetService?.ForMap(_mapId);
            if (initializedMapPresetsService == null) return null;

            var geoBounds = await initializedMapPresetsService.GetPresetsAsync();

            var favorites = await initializedMapPresetsService.GetFavorites();
            var elementViews = new List<IElementView>();

            if (geoBounds != null)
            {
                foreach (var geoBound in geoBounds)
                {
                    // The match is a substring test on lowercased text. For example, the query
                    // "ho" matches "Home", and an empty query matches every preset.
                    if (geoBound.Name.ToLower().Contains(searchQuery.ToLower()))
                    {
                        // The preset is marked favorite when any favorite has the same name. It is
                        // the default view only when its name is exactly "Home".
                        var mapPresetItem = new MapPresetItem(geoBound.Name, geoBound, _mapId, favorites.Any(x => x.Name == geoBound.Name), geoBound.Name == "Home");
                        elementViews.Add(CreateView(mapPresetItem));
                    }
                }
            }

            return elementViews;
        }

        /// <summary>
        /// The catch keeps a failed save from escaping this async void handler; the exception is
        /// only written to debug output.
        /// </summary>
        private async void UpdateFavoritesCommand(MapPresetItem mapPreset)
        {
           
            IInitializedMapPresetsService? initializedMapPresetsService = _mapPresetService?.ForMap(mapPreset.MapId);
            if (initializedMapPresetsService != null)
            {
                try
                {
                    await initializedMapPresetsService.SetFavoriteAsync(mapPreset);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// Creates a view that represents the element.
        /// </summary>
        /// <param name="element">The element to be represented by the view.</param>
        /// <returns>The view.</returns>
        private IElementView CreateView(object element)
        {
            if (element is MapPresetItem mapPresetItem)
            {
                return new MapPresetSelectionView(mapPresetItem)
                {
                    UpdateFavoritesAction = UpdateFavoritesCommand
                };
            }
            // Elements that are not MapPresetItem produce no view.
            return null;
        }
    }
}
