/*
 * Checks how saved map views turn into bounds, how a shape is zoomed to, what options an image map
 * provider gives the map page, and which scripts zooming produces. A saved view becomes geographic
 * or image bounds depending on the flag passed. Shapes are fitted into the screen's proportions,
 * and a reused image provider must give the same options as a fresh one. Map entities come from a
 * recorder whose only configured answer is MaxZoom.
 */
using Lantedor.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Image;
using Lantedor.Mobile.Maps.Utilities;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Workspace.MapObjects.Processors;
using static Lantedor.Sdk.Rest.Client.Client.Model.MapEntity;

namespace Lantedor.Tests.Maps;

public class MapBoundsTests
{
    /// <summary>
    /// The view spans latitudes 46 to 45 and longitudes -74 to -72, so its north edge is 46 and its
    /// east edge is -72.
    /// </summary>
    private static DefaultView View(string name) => new()
    {
        Name = name,
        ViewArea = new LatLngRectangle
        {
            TopLeft = new Coordinate { Latitude = 46, Longitude = -74 },
            BottomRight = new Coordinate { Latitude = 45, Longitude = -72 },
        },
    };

    [Fact]
    public void A_saved_view_is_geographic_only_on_a_geolocalized_map_and_keeps_the_name_given()
    {
        // The second argument names the geographic bounds; the image bounds, built without one,
        // keep the view's own name.
        var geo = View("Lobby").ToBounds(true, "Home");
        Assert.IsType<GeoBounds>(geo);
        Assert.Equal("Home", geo.Name);
        Assert.Equal(46, geo.North, 6);
        Assert.Equal(-72, geo.East, 6);

        var image = View("Lobby").ToBounds(false);
        Assert.IsType<ImageBounds>(image);
        Assert.Equal("Lobby", image.Name);
    }

    [Fact]
    public void Zooming_to_a_shape_shows_all_of_it_in_the_proportions_of_the_screen()
    {
        var source = new MapObject { GuidValue = Guid.NewGuid(), Type = EntityTypeId.Polygon, Latitude = 45, Longitude = -73, Data = "<Polygon Points=\"45,-73 45.02,-73 45.02,-72.99\" />" };
        var shape = new PolygonMapObject(Guid.NewGuid(), source, null);
        // The screen's sizes of 4 and 2 set the ratio of 2 that the zoomed bounds must keep while
        // containing every point of the shape.
        var screen = new GeoBounds(new GeoCoordinate(0, 0), 4, 2);

        var zoomed = shape.GetZoomedGeoBounds(screen);

        Assert.All(shape.Points, point => Assert.True(GeoMath.Contains(zoomed, point)));
        Assert.Equal(2d, zoomed.Width / zoomed.Height, 6);

        // A shape without outline is zoomed to like a pin: a small square around its place.
        var pin = new PolygonMapObject(Guid.NewGuid(), new MapObject { GuidValue = Guid.NewGuid(), Type = EntityTypeId.Polygon, Latitude = 45, Longitude = -73 }, null);
        Assert.True(GeoMath.Contains(pin.GetZoomedGeoBounds(screen), new GeoCoordinate(45, -73)));
    }

    /// <summary>
    /// The provider options the map page is given for a plain image map (no provider, not
    /// geo-localized) of the given max zoom, as sent to it.
    /// </summary>
    private static async Task<string> OptionsOfAsync(ImageMapProviderInfo provider, int maxZoom)
    {
        var (map, mapCalls) = Recorder.Create<Lantedor.Sdk.Rest.Client.Client.Interfaces.IMapEntity>();
        mapCalls.Answers["get_" + nameof(Lantedor.Sdk.Rest.Client.Client.Interfaces.IMapEntity.MaxZoom)] = _ => maxZoom;
        return Newtonsoft.Json.JsonConvert.SerializeObject(await provider.GetOptionsAsync(new MapProviderParameters(map, "directory")));
    }

    [Fact]
    public async Task An_image_map_is_bounded_by_its_own_size_after_a_map_of_another_zoom_was_opened()
    {
        var provider = new ImageMapProviderInfo(Guid.NewGuid(), null, null);
        // This first call, at zoom 3, is the earlier map whose settings must not carry over into
        // the next call on the same provider.
        await OptionsOfAsync(provider, 3);

        // Options from a fresh provider at zoom 5 serve as the expected result for the reused one.
        Assert.Equal(await OptionsOfAsync(new ImageMapProviderInfo(Guid.NewGuid(), null, null), 5), await OptionsOfAsync(provider, 5));
    }

    [Fact]
    public void Zooming_calls_the_zoom_methods_of_the_map_page()
    {
        // The handler's callback collects each script the map would run on the page, in order.
        var scripts = new List<string>();
        var map = new LeafletMapJSHandler();
        map.SetJSHandler(new JSHandler(null, (script, _) => scripts.Add(script)));

        map.SetZoom(5);
        map.ZoomIn(2);

        Assert.Equal(["javascript: GenMap.setZoom(5)", "javascript: GenMap.zoomIn(2)"], scripts);
    }
}
