using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Utilities;

/// <summary>
/// Turns the views saved with a map and the objects drawn on it into the bounds the map shows.
/// </summary>
public static class MapBoundsExtensions
{
    /// <summary>
    /// Size (metres) of the area shown around a map object the map zooms to.
    /// </summary>
    private const double ZoomedAreaSize = 150d;

    /// <summary>
    /// Gets the bounds of a saved view: geographic bounds on a geolocalized map, image bounds
    /// otherwise; the bounds carry the given name.
    /// </summary>
    public static IBounds ToBounds(this IDefaultView defaultView, bool geoLocalized, string name = null)
    {
        var viewArea = defaultView.ViewArea;
        var topLeft = new GeoCoordinate(viewArea.TopLeft.Latitude, viewArea.TopLeft.Longitude);
        var bottomRight = new GeoCoordinate(viewArea.BottomRight.Latitude, viewArea.BottomRight.Longitude);

        IBounds bounds = geoLocalized ? new GeoBounds(topLeft, bottomRight) : new ImageBounds(topLeft, bottomRight);
        bounds.Name = name ?? defaultView.Name;
        return bounds;
    }

    /// <summary>
    /// Gets the area the map shows when it zooms to a map object: a square of
    /// <see cref="ZoomedAreaSize"/> metres centred on it.
    /// </summary>
    public static GeoBounds GetZoomedGeoBounds(this IMapObject mapObject)
        => new(new GeoCoordinate(mapObject.Latitude, mapObject.Longitude), ZoomedAreaSize);

    /// <summary>
    /// Gets the area the map shows when it zooms to a shape: the box around its outline, widened
    /// to the proportions of the current view so the whole shape fits on screen. A shape without
    /// outline is zoomed to like any map object.
    /// </summary>
    public static GeoBounds GetZoomedGeoBounds(this PolygonMapObjectBase shape, IBounds viewArea)
    {
        if (shape.Points is null || shape.Points.Count == 0)
            return ((IMapObject)shape).GetZoomedGeoBounds();

        var outline = new GeoBounds(shape.Points);
        var width = outline.Width;
        var height = outline.Height;

        if (viewArea is { Width: > 0, Height: > 0 } && width > 0 && height > 0)
        {
            var viewRatio = viewArea.Width / viewArea.Height;
            if (width / height < viewRatio)
                width = height * viewRatio;
            else
                height = width / viewRatio;
        }

        return new GeoBounds(outline.Center, width, height);
    }
}
