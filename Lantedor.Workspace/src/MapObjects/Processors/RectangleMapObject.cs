using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.MapObjects.Processors;

/// <summary>
/// A rectangle drawn on a map: its corners are listed in its data, or made from its centre, size
/// and rotation.
/// </summary>
public sealed class RectangleMapObject : PolygonMapObjectBase
{
    public RectangleMapObject(Guid providerId, IMapObject source, Guid? link)
        : base(providerId, source, link)
    {
    }

    protected override List<GeoCoordinate> CreateOutline()
    {
        if (Width <= 0 || Height <= 0)
            return new List<GeoCoordinate>();

        var halfWidth = Width / 2d;
        var halfHeight = Height / 2d;
        return new List<GeoCoordinate>
        {
            Offset(-halfWidth, halfHeight),
            Offset(halfWidth, halfHeight),
            Offset(halfWidth, -halfHeight),
            Offset(-halfWidth, -halfHeight),
        };
    }
}
