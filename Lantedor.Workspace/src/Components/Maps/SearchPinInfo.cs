using Lantedor.Client;
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The pin the map drops on a place found by a search.
/// </summary>
public sealed class SearchPinInfo
{
    public SearchPinInfo(GeoCoordinate location, string title, string description)
    {
        Location = location;
        Title = title;
        Description = description;
    }

    /// <summary>
    /// Drops the pin on a map object.
    /// </summary>
    public SearchPinInfo(IMapObject mapObject)
        : this(new GeoCoordinate(mapObject.Latitude, mapObject.Longitude), (mapObject as IMobileMapObject)?.Name ?? (mapObject as IEntityMapObject)?.Name, null)
    {
        MapObject = mapObject;
    }

    public GeoCoordinate Location { get; }

    public string Title { get; }

    public string Description { get; }

    /// <summary>Gets the map object the pin is on, or null for a place.</summary>
    public IMapObject MapObject { get; }
}
