/*
 * Chooses and cycles the map type shown for a provider. A type the user picked earlier is kept in
 * session data and is used first, when the engine supports it. Otherwise the type comes from the
 * provider, with the first supported type as the fallback. Toggling moves through a fixed order
 * limited to the supported types, and saves the result to the session and to the in-memory field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Maps
{
    /// <summary>
    /// Service for setting the <see cref="MapType"/> accross sessions.
    /// </summary>
    public sealed class MapTypeSelector : IMapTypeSelector
    {
        /// <summary>
        /// Creates the selector and loads the map type chosen by the user in the session.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="sessionData"></param>
        public MapTypeSelector(ILogger<MapTypeSelector> logger, ISessionData sessionData)
        {
            _logger = logger;
            _sessionData = sessionData;
            // Loaded once at construction. The value is null when nothing was saved, so the
            // initial selection falls back to the provider.
            _userSelectedMapType = _sessionData.Load<MapType?>(MapTypeSelectorPreferenceId);
        }

        /// <inheritdoc/>
        public MapType GetMapTypeInitialSelection(Guid providerId, IEnumerable<MapType> supportedMapTypes)
        {
            if (!supportedMapTypes.Any())
            {
                throw new ArgumentException($"{nameof(supportedMapTypes)} should contain at least one map type.");
            }

            // A saved choice that the engine does not support is ignored without being cleared, so
            // it applies again on an engine that supports it.
            if (_userSelectedMapType is not null && supportedMapTypes.Contains(_userSelectedMapType.Value))
            {
                return _userSelectedMapType.Value;
            }

            var mapType = GetMapType(providerId);
            // Example: the GoogleSatellite provider gives Satellite, but if only Normal is
            // supported, First() returns Normal.
            return supportedMapTypes.Contains(mapType) ? mapType : supportedMapTypes.First();
        }

        /// <inheritdoc/>
        public MapType ExecuteMapTypeToggle(MapType currentMapType, IEnumerable<MapType> supportedMapTypes)
        {
            if (!supportedMapTypes.Any())
            {
                throw new ArgumentException($"{nameof(supportedMapTypes)} should contain at least one map type.");
            }

            // Filtering keeps the fixed Normal, Satellite order, so the cycle is the same on every
            // engine.
            var toggleMapOrder = _toggleMapOrder.Where(mapType => supportedMapTypes.Contains(mapType)).ToList();

            var index = toggleMapOrder.FindIndex(mapType => mapType == currentMapType);
            // If the current type is not in the filtered order, it is returned unchanged and
            // nothing is saved.
            if (index < 0)
            {
                _logger.LogWarning("Unsupported MapType: {MapType} on ExecuteMapTypeToggle", currentMapType);
                return currentMapType;
            }

            // Example: the current type is Satellite and both types are supported, so index 1
            // becomes 2, which equals Count and wraps to 0, giving Normal.
            index = index + 1;
            if (index >= toggleMapOrder.Count)
            {
                index = 0;
            }

            var mapType = toggleMapOrder[index];

            // The choice is saved to the session and to the field, so later initial selections
            // here and in new instances return it.
            _sessionData.Save<MapType?>(MapTypeSelectorPreferenceId, mapType);
            _userSelectedMapType = mapType;

            return mapType;
        }

        private MapType GetMapType(Guid providerId)
        {
            // The satellite and hybrid providers map to Satellite. Every other provider maps to
            // Normal.
            return providerId is { } id && (id == MapProviders.GoogleSatellite || id == MapProviders.BingSatellite || id == MapProviders.BingHybrid)
                       ? MapType.Satellite
                       : MapType.Normal;
        }

        private static Guid MapTypeSelectorPreferenceId = new Guid("E7686973-10DB-45C5-93BC-6579A8740D21");
        private static readonly MapType[] _toggleMapOrder = { MapType.Normal, MapType.Satellite };
        private readonly ILogger _logger;
        private readonly ISessionData _sessionData;
        private MapType? _userSelectedMapType = null;
    }
}
