/*
 * Wraps a shape on the map for display, copying its fill, border and opacity once when built and
 * reading its points from the map object each time. When the object stands for an entity, the view
 * listens to its Prefetched event, so a fetch started through PrefetchEntity with the map service
 * later updates the name and raises the update event.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The view of a shape drawn on the map: its fill is the tint colour, which starts as the shape's
/// own background.
/// </summary>
public class PolygonMapObjectView : MapObjectViewBase<IPolygonMapObject>, IPolygonMapObjectView, IEntityMapObjectView
{
    private readonly IMapService _mapService;

    public PolygonMapObjectView(IMapService mapService, IPolygonMapObject mapObject)
        : base(mapObject)
    {
        _mapService = mapService;
        TintColor = mapObject.Background ?? Colors.Transparent;
        BorderColor = mapObject.BorderColor ?? Colors.Transparent;
        BorderThickness = mapObject.BorderThickness;
        Opacity = mapObject.Opacity;

        if (mapObject is IEntityMapObject entityMapObject)
        {
            Name = entityMapObject.Name;
            // The name set above is the one known now; this handler replaces it once the entity
            // has been fetched.
            entityMapObject.Prefetched += OnMapObjectPrefetched;
        }
    }

    /// <inheritdoc />
    public Color BorderColor { get; }

    /// <inheritdoc />
    public Thickness BorderThickness { get; }

    /// <inheritdoc />
    public double Opacity { get; }

    /// <inheritdoc />
    public List<GeoCoordinate> Points => MapObject.Points;

    /// <inheritdoc />
    public Guid EntityId => (MapObject as IEntityMapObject)?.EntityId ?? Guid.Empty;

    /// <inheritdoc />
    public Task PrefetchEntity() => (MapObject as IEntityMapObject)?.PrefetchEntityAsync(_mapService) ?? Task.CompletedTask;

    private void OnMapObjectPrefetched(object sender, EventArgs e)
    {
        // A fetch that brings no name keeps the earlier one, but the update is still raised.
        if ((MapObject as IEntityMapObject)?.Name is { } name)
            Name = name;

        RaiseUpdatedEvent();
    }
}
