using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.MapObjects.Processors;

/// <summary>
/// An ellipse drawn on a map: its outline is listed in its data, or made from its centre, size and
/// rotation.
/// </summary>
public sealed class EllipseMapObject : PolygonMapObjectBase
{
    /// <summary>Number of points of the outline made from the size.</summary>
    private const int OutlinePointCount = 36;

    public EllipseMapObject(Guid providerId, IMapObject source, Guid? link)
        : base(providerId, source, link)
    {
    }

    protected override List<GeoCoordinate> CreateOutline()
    {
        var points = new List<GeoCoordinate>();
        if (Width <= 0 || Height <= 0)
            return points;

        for (var i = 0; i < OutlinePointCount; i++)
        {
            var angle = 2d * Math.PI * i / OutlinePointCount;
            points.Add(Offset(Width / 2d * Math.Cos(angle), Height / 2d * Math.Sin(angle)));
        }

        return points;
    }
}
