/*
 * Supplies map options for providers that need an API key and a base map style. The constructor
 * passes the provider id to the base class, keeps the key and picks a base map name once from that
 * id. GetOptionsAsync then wraps both in a GeoMapProviderOptions inside an already-completed task.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Geo;

public class GeoMapProviderInfo : MapProviderInfo
{
    protected string ccc;
    private string _baseMap;

    /// <summary>
    /// The provider counts as valid only when a non-empty API key was given.
    /// </summary>
    public override bool IsValid => !string.IsNullOrEmpty(ccc);

    public GeoMapProviderInfo(Guid id, string apiKey) :
        base(id)
    {
        ccc = apiKey;
        // Chosen once here; later options calls reuse the stored value.
        _baseMap = GetBasemap(id);
    }

    public override Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters) =>
        Task.FromResult< IMapProviderOptions >
        (new GeoMapProviderOptions
        (ccc, _baseMap));

    /// <summary>
    /// Matches the id against six known provider ids in turn; any other id, including Guid.Empty,
    /// falls through to null.
    /// </summary>
    private string GetBasemap(Guid providerId)
    {
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.Bing) return "Road";
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.BingHybrid) return "AerialWithLabels";
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.BingSatellite) return "Aerial";
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.Google) return "Roadmap";
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.GoogleTerrain) return "Terrain";
        if (providerId == Lantedor.Mobile.Interfaces.Maps.MapProviders.GoogleSatellite) return "Satellite";
        return null;
    }
}
