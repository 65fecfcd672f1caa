/*
 * Bundles the map entity and a directory string passed to a provider's GetOptionsAsync.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;

public sealed class MapProviderParameters
{
    public IMapEntity MapEntity { get; }

    public MapProviderParameters(IMapEntity mapEntity, string directory)
    {
        MapEntity = mapEntity;
        Directory = directory;
    }

    /// <summary>
    /// Unlike MapEntity, this can be replaced after construction.
    /// </summary>
    public string Directory { get; set; }
}
