/*
 * Picks a map type from the supported types passed in: one choice at start for a provider id, and
 * the next choice when toggling.
 */
using System;
using System.Collections.Generic;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps
{
    public interface IMapTypeSelector
    {
        MapType GetMapTypeInitialSelection(Guid providerId, IEnumerable<MapType> supportedMapTypes);

        MapType ExecuteMapTypeToggle(MapType currentMapType, IEnumerable<MapType> supportedMapTypes);
    }
}
