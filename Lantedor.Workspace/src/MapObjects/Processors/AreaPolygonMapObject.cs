using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.MapObjects.Processors;

/// <summary>
/// The outline of an area drawn on a map; selecting it selects the area.
/// </summary>
public sealed class AreaPolygonMapObject : PolygonMapObjectBase
{
    public AreaPolygonMapObject(Guid providerId, IMapObject source, Guid? link)
        : base(providerId, source, link)
    {
        AssociatedAreaId ??= link;
    }
}
