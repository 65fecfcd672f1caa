/*
 * Carries the API key and base map name that GeoMapProviderInfo hands out as its options.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Geo;

public class GeoMapProviderOptions : IMapProviderOptions
{
    public string ApiKey { get; set; }

    public string BaseMap { get; set; }

    public GeoMapProviderOptions(string apiKey, string basemap)
    {
        ApiKey = apiKey;
        BaseMap = basemap;
    }
}
