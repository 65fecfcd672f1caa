/*
 * Loads, caches and toggles view-area presets for one map at a time, fetching the map entity from
 * the security center client. ForMap must be called first: it sets the map id, clears the cached
 * entity, presets and default view when the id changes, and returns null for an empty id. The
 * presets list puts the map's default view, labelled with the home text, ahead of the named
 * presets sorted by name. Favorites are stored by preset name in persistent settings, keyed by
 * user id and then map id, and are matched back to the loaded presets when read.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Mobile.Maps.PersistentSettings;
using Lantedor.Mobile.Maps.Utilities;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Maps.Services
{
    internal class MapPresetsService : IInitializedMapPresetsService
    {
        #region Fields
        /// <summary>
        /// Current map id; it stays Guid.Empty until ForMap sets another, and while it is empty no
        /// entity is fetched.
        /// </summary>
        private Guid _mapId;
        private IMapEntity? _mapEntity;
        private IBounds? _defaultViewArea;
        /// <summary>
        /// Null both before loading and when the map has no named presets, so callers that see null
        /// trigger a fresh fetch.
        /// </summary>
        private ObservableCollection<IBounds>? _mapPresets;
        private readonly IWorkspaceSecurityCenterClient _securityCenterClient;
        private readonly IMapService _mapService;
        private readonly IMapsPersistentSettings _mapsPersistentSettings;
        /// <summary>
        /// Resolved once, when the type is first used; labels the default-view entry in the presets
        /// list and the default view bounds.
        /// </summary>
        internal static string DefaultViewMapPresetText = ResourcesProvider.GetString("STR_LABEL_HOME", false);
        #endregion

        #region Ctor
        public MapPresetsService(IWorkspaceSecurityCenterClient scClient, IMapService mapService, IMapsPersistentSettings mapsPersistentSettings)
        {
            _securityCenterClient = scClient;
            _mapService = mapService;
            _mapsPersistentSettings = mapsPersistentSettings;
        }
        #endregion

        #region Implementation of IInitializedMapPresetsService
        public async Task<bool> HasPresetsAsync()
        {
            if (_mapPresets == null)
            {
                // A map without named presets leaves the field null, so each call on such a map
                // fetches again.
                await GetPresetsAsync();
            }

            if (_mapPresets != null && _mapPresets.Any())
            {
                return true;
            }

            return false;
        }

        public async Task<List<IBounds>> GetFavorites()
        {
            if (_mapPresets == null)
            {
                await GetPresetsAsync();
            }

            Dictionary<Guid, Dictionary<Guid, List<string>>> favoritePresets = _mapsPersistentSettings.FavoriteMapPresets;
            // Looks up the favorite names for the current user and map; a missing user or map
            // entry yields null and therefore an empty result.
            List<string>? filteredPresets = favoritePresets.FirstOrDefault(x => x.Key == _securityCenterClient.IdentityClaims.UserId).Value?.FirstOrDefault(x => x.Key == _mapId).Value;
            // Drops stored names that match no loaded preset: stored A and Gone against presets
            // Home, A and B leave only A.
            List<string>? existingPresets = filteredPresets?.Intersect(_mapPresets?.Select(x => x.Name) ?? Enumerable.Empty<string>()).ToList();
            return existingPresets != null && _mapPresets != null ? _mapPresets.Where(x => existingPresets!.Contains(x.Name)).ToList() : new List<IBounds>();
        }

        public async Task<IBounds?> GetDefaultViewAsync()
        {
            if (_defaultViewArea != null)
            {
                return _defaultViewArea;
            }

            IMapEntity? mapEntity = await GetMapEntityAsync();
            IDefaultView? defaultView = null;
            if (mapEntity != null)
                defaultView = await mapEntity.GetDefaultViewAsync();
            if (defaultView != null)
            {
                _defaultViewArea = defaultView.ToBounds(mapEntity!.GeoLocalized, DefaultViewMapPresetText);
            }
            else
            {
                // Without a stored default view, the current map context's view area is used, and
                // it stays cached until ForMap switches maps.
                _defaultViewArea = _mapService.CurrentContext?.ViewArea;
            }

            return _defaultViewArea;
        }

        public async Task<ObservableCollection<IBounds>?> GetPresetsAsync()
        {
            if (_mapPresets != null)
            {
                return _mapPresets;
            }

            try
            {
                IMapEntity? mapEntity = await GetMapEntityAsync();
                if (mapEntity == null) return null;

                IOrderedEnumerable<IDefaultView>?
                    mapPresets = (await mapEntity.GetViewAreaPresetsAsync())?.ToList().OrderBy(x => x.Name);

                // A default view alone does not produce a list; at least one named preset is
                // needed.
                if (mapPresets != null && mapPresets.Any())
                {
                    _mapPresets = new ObservableCollection<IBounds>();

                    IDefaultView? defaultView = await mapEntity.GetDefaultViewAsync();
                    if (defaultView != null)
                    {
                        IBounds geoBounds = defaultView.ToBounds(mapEntity.GeoLocalized, DefaultViewMapPresetText);
                        _mapPresets.Add(geoBounds);
                    }

                    foreach (IDefaultView viewArea in mapPresets)
                    {
                        IBounds geoBounds = viewArea.ToBounds(mapEntity.GeoLocalized, viewArea.Name);
                        _mapPresets.Add(geoBounds);
                    }
                }
                else
                {
                    _mapPresets = null;
                }
            }
            catch (Exception e)
            {
                // Failures are traced and not rethrown; the method then returns whatever the field
                // currently holds.
                Application.Current!.Trace($"Error while getting map presets for {_mapId}", e);
            }

            return _mapPresets;
        }

        public IInitializedMapPresetsService? ForMap(Guid mapId)
        {
            if (_mapId != mapId)
            {
                _mapEntity = null;
                _mapPresets = null;
                _defaultViewArea = null;
                _mapId = mapId;
            }

            return _mapId != Guid.Empty ? this : null;
        }

        public async Task SetFavoriteAsync(IMapPresetItem presetItem)
        {
            try
            {
                // The favorites list toggles the item's bounds and supplies the names saved when
                // no entry exists yet for this user or map; an existing map entry is instead
                // toggled by name directly.
                List<IBounds> currentFavorites = await GetFavorites();
                if (!currentFavorites.Contains(presetItem.GeoBounds))
                {
                    currentFavorites.Add(presetItem.GeoBounds);
                }
                else
                {
                    currentFavorites.Remove(presetItem.GeoBounds);
                }

                List<string> favoritesNames = currentFavorites.Select(x => x.Name).ToList();
                Dictionary<Guid, Dictionary<Guid, List<string>>> currentSettings = _mapsPersistentSettings.FavoriteMapPresets;

                if (currentSettings.ContainsKey(_securityCenterClient.IdentityClaims.UserId.GetValueOrDefault()))
                {
                    var userPresets = currentSettings.FirstOrDefault(x => x.Key == _securityCenterClient.IdentityClaims.UserId);
                    if (userPresets.Value.ContainsKey(_mapId))
                    {
                        var mapPresets = userPresets.Value.FirstOrDefault(x => x.Key == _mapId);
                        if (mapPresets.Value.Contains(presetItem.Name))
                        {
                            mapPresets.Value.Remove(presetItem.Name);
                        }
                        else
                        {
                            mapPresets.Value.Add(presetItem.Name);
                        }
                    }
                    else
                    {
                        userPresets.Value.Add(_mapId, favoritesNames);
                    }
                }
                else
                {
                    currentSettings.Add(_securityCenterClient.IdentityClaims.UserId.GetValueOrDefault(), new Dictionary<Guid, List<string>> { { _mapId, favoritesNames } });
                }

                // Assigning the dictionary back passes the change to the settings object through
                // its setter.
                _mapsPersistentSettings.FavoriteMapPresets = currentSettings;
                // Flipped only after the settings update, so an exception earlier leaves the
                // item's flag unchanged.
                presetItem.IsFavorite = !presetItem.IsFavorite;
            }
            catch (Exception e)
            {
                Application.Current!.Trace("Error while saving favorite presets", e);
            }
        }
        #endregion

        #region Private Methods
        private async Task<IMapEntity?> GetMapEntityAsync()
        {
            // Fetches the entity with its GeoLocalized and ProviderId properties and caches it; a
            // null result is not kept, so the next call fetches again.
            return _mapEntity ??= _mapId != Guid.Empty
                ? await _securityCenterClient.GetEntityAsync<IMapEntity>(_mapId, nameof(IMapEntity.GeoLocalized), nameof(MobileMapObject.ProviderId))
                : null;
        }
        #endregion
    }
}
