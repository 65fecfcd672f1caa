/*
 * Turns a map object found by a search into a result that carries its distance, an entity link and
 * an icon chosen by object type. Tapping the result runs a command built in the constructor. That
 * command moves the view to an area around the object, records the area on the map service and
 * then selects the object. The nested factory keeps the map service and command builder, so
 * callers only pass the object, title and distance.
 */
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A search result that is an object of the map: tapping it shows the object and selects it.
/// </summary>
public class MapObjectMapSearcherResult : MapSearcherResult
{
    /// <summary>Size (metres) of the area shown around the object tapped.</summary>
    private const double TappedAreaSize = 150d;

    private readonly IMapService _mapService;

    public MapObjectMapSearcherResult(IMapService mapService, ICommandBuilder commandBuilder, IMapObject mapObject, string title, Distance distance)
        : base(mapObject, title)
    {
        _mapService = mapService;
        MapObject = mapObject;
        Distance = distance;
        // An entity map object links to its entity identifier. A result links to the map object's
        // own Link when the object is not an entity map object or when its EntityId is Guid.Empty.
        Link = mapObject is IEntityMapObject entityMapObject && entityMapObject.EntityId != Guid.Empty
                   ? entityMapObject.EntityId
                   : mapObject.Link;
        Icon = GetIcon(mapObject.Type);
        OnTappedCommand = commandBuilder.Build(OnSearchResultTappedAsync);
    }

    /// <summary>Gets the map object found.</summary>
    public IMapObject MapObject { get; }

    /// <summary>Gets the entity the object stands for, if any.</summary>
    public Guid? Link { get; }

    /// <summary>Gets the distance from the user to the object.</summary>
    public Distance Distance { get; }

    private async Task OnSearchResultTappedAsync()
    {
        // Without a map service there is nothing to move or select, so a tap does nothing.
        if (_mapService is null)
            return;

        // The area is built from the base result's Location and TappedAreaSize. It is recorded as
        // the last tapped area before the view moves, and selection comes last.
        var bounds = new GeoBounds(Location, TappedAreaSize);
        _mapService.LastSearchResultTappedBounds = bounds;
        _mapService.SetViewArea(bounds);
        await _mapService.SelectAsync(MapObject);
    }

    /// <summary>
    /// The first matching check wins. Any type that matches none of them, Guid.Empty included, gets
    /// the generic map pin.
    /// </summary>
    private static Icons GetIcon(Guid type)
    {
        if (type == EntityTypeId.Camera) return Icons.Camera;
        if (type == EntityTypeId.Sequence) return Icons.CameraSequence;
        if (type == EntityTypeId.Door) return Icons.Door;
        if (type == EntityTypeId.Alarm) return Icons.Alarm;
        if (type == EntityTypeId.LPRUnit || type == EntityTypeId.LPRDevice) return Icons.Lpr;
        if (type == EntityTypeId.Macro) return Icons.Macro;
        if (type == EntityTypeId.TilePlugin) return Icons.TilePlugin;
        if (type == EntityTypeId.Patroller) return Icons.Patroller;
        if (type == EntityTypeId.MobileApp || type == EntityTypeId.MobileUser) return Icons.User;
        if (type == EntityTypeId.IntrusionArea) return Icons.Intrusion;
        if (type == EntityTypeId.Device) return Icons.Device;
        if (type == EntityTypeId.ActionPlan) return Icons.ActionPlanV2;
        if (EntityTypeId.IsShape(type) || type == EntityTypeId.Text) return Icons.Polygon;
        return Icons.MapPin;
    }

    /// <summary>
    /// Makes the search results of map objects.
    /// </summary>
    public sealed class Factory : IMapObjectMapSearcherResultFactory
    {
        private readonly IMapService _mapService;
        private readonly ICommandBuilder _commandBuilder;

        public Factory(IMapService mapService, ICommandBuilder commandBuilder)
        {
            _mapService = mapService;
            _commandBuilder = commandBuilder;
        }

        /// <summary>
        /// Nothing is awaited here: the result is built at once and returned as an already
        /// completed task.
        /// </summary>
        public Task<MapObjectMapSearcherResult> CreateAsync(IMapObject mapObject, string title, Distance distance)
            => Task.FromResult(new MapObjectMapSearcherResult(_mapService, _commandBuilder, mapObject, title, distance));
    }
}
