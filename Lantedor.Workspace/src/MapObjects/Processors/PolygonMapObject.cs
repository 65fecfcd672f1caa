using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.MapObjects.Processors;

/// <summary>
/// A polygon drawn on a map; its points are listed in its data.
/// </summary>
public sealed class PolygonMapObject : PolygonMapObjectBase
{
    public PolygonMapObject(Guid providerId, IMapObject source, Guid? link)
        : base(providerId, source, link)
    {
    }
}
