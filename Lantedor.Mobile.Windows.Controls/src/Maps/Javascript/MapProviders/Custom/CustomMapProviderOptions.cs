namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Custom;

/// <summary>
/// Tile server address sent to the map script for a custom provider.
/// </summary>
public class CustomMapProviderOptions : IMapProviderOptions
{
    public string Url { get; set; }
}
