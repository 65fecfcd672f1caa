using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Geo;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Esri;

/// <summary>
/// ArcGIS base map; it needs no key, so it is always valid.
/// </summary>
public class EsriMapProviderInfo : MapProviderInfo
{
    private const string BaseMap = "Topographic";

    public override MapProviderType Type { get; } = MapProviderType.Esri;

    public EsriMapProviderInfo(Guid id) : base(id)
    {
    }

    /// <summary>
    /// Synchronous; only the base map name is sent.
    /// </summary>
    public override Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters) =>
        Task.FromResult<IMapProviderOptions>(new GeoMapProviderOptions(null, BaseMap));
}
