/*
 * Pairs a map object with the map service it belongs to and exposes display values for it
 * (description, icon, name, tint). The constructor stores only the service and the object, and
 * TintColor is a plain read/write value kept in a backing field.
 */
using Lantedor.Workspace.Components.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Graphics;
using Lantedor.Mobile.Core.Data;

namespace Lantedor.Mobile.Maps;

public sealed class DefaultMapObjectView
{
    private Color _tintColor;
    public string Description { get; }
    public BufferedImage Icon { get; }
    public IMapObject MapObject { get; }
    private IMapService MapService { get; }
    public string Name { get; }

    public Color TintColor
    {
        get
        {
            return _tintColor;
        }
        set
        {
            _tintColor = value;
        }
    }

    public DefaultMapObjectView(IMapService mapService, IMapObject mapObject)
    {
        MapService = mapService;
        MapObject = mapObject;
    }
}
