using Lantedor.Mobile.Interfaces.Maps;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A component that adds layers (e.g. tiles of another source) over the maps it supports.
/// </summary>
public interface IMapLayerProvider : IComponent
{
    bool IsSupported(IMapContext context);

    Task<IEnumerable<IMapLayer>> CreateLayersAsync(IMapContext context);
}
