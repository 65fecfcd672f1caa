using Lantedor.Client;
using Lantedor.Mobile.Core.Geolocation;

namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of the actions offered on the map: what the map shows when the action runs.
/// </summary>
public sealed class MapContext
{
    public GeolocationMode GeolocationMode { get; set; }

    public IBounds ViewArea { get; set; }

    public IEnumerable<object> MapObjects { get; set; }
}
