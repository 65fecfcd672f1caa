namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;

/// <summary>
/// Settings of one map provider, serialized as they are and handed to the map script when the
/// provider is loaded.
/// </summary>
public interface IMapProviderOptions
{
}
