using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps.Processors;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Base of the shapes drawn on a map (polygons, rectangles, ellipses, areas). The shape's outline
/// and style come from the data of its map object; the entity it stands for is its link.
/// </summary>
public abstract class PolygonMapObjectBase : EntityMapObject, IPolygonMapObject
{
    private static readonly Thickness DefaultBorderThickness = new(1);

    protected PolygonMapObjectBase(Guid providerId, IMapObject source, Guid? link)
        : base(providerId, source, link)
    {
        var data = MapObjectShapeData.Parse(Data);

        Background = data.Background ?? Colors.Transparent;
        BorderColor = data.BorderColor ?? Colors.Black;
        BorderThickness = data.BorderThickness is { } thickness ? new Thickness(thickness) : DefaultBorderThickness;
        Opacity = data.Opacity ?? 1d;
        Width = data.Width ?? RelativeWidth;
        Height = data.Height ?? RelativeHeight;
        Links = data.Links;
        AssociatedAreaId = data.AssociatedAreaId;
        Points = data.Points.Count > 0 ? data.Points : CreateOutline();
    }

    /// <summary>Shapes are drawn as they are, never gathered in clusters.</summary>
    public override bool IsClusterable => false;

    public Color Background { get; }

    public Color BorderColor { get; }

    public Thickness BorderThickness { get; }

    public double Opacity { get; }

    public List<GeoCoordinate> Points { get; }

    public Guid? AssociatedAreaId { get; protected set; }

    public List<Guid> Links { get; }

    public double Height { get; }

    public double Width { get; }

    /// <summary>
    /// Makes the outline of a shape whose data lists no points, from its centre, size (metres) and
    /// rotation; a shape without size has no outline.
    /// </summary>
    protected virtual List<GeoCoordinate> CreateOutline() => new();

    /// <summary>
    /// Gets the point at the given offset (metres, east and north) from the centre of the shape,
    /// turned by the shape's rotation (degrees, clockwise).
    /// </summary>
    protected GeoCoordinate Offset(double eastMeters, double northMeters)
    {
        const double metersPerDegree = 111_320d;
        var angle = -Rotation * Math.PI / 180d;
        var east = eastMeters * Math.Cos(angle) - northMeters * Math.Sin(angle);
        var north = eastMeters * Math.Sin(angle) + northMeters * Math.Cos(angle);
        var cosLatitude = Math.Cos(Latitude * Math.PI / 180d);

        return new GeoCoordinate(
            Latitude + north / metersPerDegree,
            Longitude + (Math.Abs(cosLatitude) < 1e-9 ? 0d : east / (metersPerDegree * cosLatitude)));
    }
}
