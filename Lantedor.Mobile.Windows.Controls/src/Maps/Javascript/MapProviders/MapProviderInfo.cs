using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;

/// <summary>
/// Base for map tile sources; IsValid defaults to true and bounds default to the whole world.
/// </summary>
public abstract class MapProviderInfo : IMapProviderInfo
{
    public Guid Id { get; }

    public string EnumIdentifier { get; }
    
    public virtual MapProviderType Type => MapProviderType.Default;
    
    public Guid ProviderTypeId { get; private set; }
    
    public virtual bool IsValid { get; set; } = true;

    /// <summary>
    /// Only ProviderTypeId is set; Id and EnumIdentifier stay Guid.Empty and null.
    /// </summary>
    public MapProviderInfo(Guid id) =>
        ProviderTypeId = id;
    
    /// <summary>
    /// Latitude and longitude corners, south-west then north-east; maxZoom is ignored by default.
    /// </summary>
    public virtual double[,] GetBounds(double maxZoom) =>
        new double[,] { { -90, -180 }, { 90, 180 } };

    public abstract Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters);

    /// <summary>
    /// Inside this method, implement the logic to update the map options (layers, etc.)
    ///  or configure map options that are specific to the map provider.
    /// </summary>
    /// <param name="leafletMapOptions"></param>
    /// <param name="mapProviderOptions"></param>
    public virtual void ApplyProviderSpecificMapOptions(ref MapOptions leafletMapOptions, ref IMapProviderOptions mapProviderOptions)
    {
        // Default implementation does nothing.
    }
}
