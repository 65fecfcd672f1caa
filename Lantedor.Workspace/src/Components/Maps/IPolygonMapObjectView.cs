using Lantedor.Client;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The view of a shape drawn on the map; its fill is the tint colour.
/// </summary>
public interface IPolygonMapObjectView : IMapObjectView
{
    Color BorderColor { get; }

    Thickness BorderThickness { get; }

    double Opacity { get; }

    /// <summary>Gets the outline of the shape.</summary>
    List<GeoCoordinate> Points { get; }
}
