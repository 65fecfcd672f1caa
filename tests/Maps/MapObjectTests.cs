/*
 * Checks how workspace map objects are built from SDK map objects: which entity type name a map
 * object gets, that its entity is fetched once through the map service and reaches its view, that
 * the server id is kept, and how polygon, area and rectangle data become points and style. A
 * DispatchProxy stands in for the map service and answers only entity prefetches and icon
 * requests. The second class checks the static buffered image cache, which decodes an image once
 * per key and returns that same instance on later calls.
 */
using System.Reflection;
using Lantedor.Mobile.Core.Data;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.MapObjects.Processors;
using SdkMapObject = Lantedor.Sdk.Rest.Client.Client.Model.MapEntity.MapObject;
using UserEntity = Lantedor.Sdk.Rest.Client.Client.Model.UserEntity;

namespace Lantedor.Tests.Maps;

public class MapObjectTests
{
    /// <summary>A map service that only fetches entities, counting the fetches.</summary>
    public class PrefetchingMapService : DispatchProxy
    {
        /// <summary>
        /// Counts fetches so the test can show that prefetching through the view and then through
        /// the map object reaches the service once.
        /// </summary>
        public int Fetches;
        public IEntity Entity;

        /// <summary>
        /// Calls are matched by method name only, so overloads share a branch. Any other member
        /// throws, which makes an unexpected call fail the test.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == nameof(IMapService.PrefetchEntityAsync))
            {
                Fetches++;
                return Task.FromResult(Entity);
            }

            if (targetMethod.Name == nameof(IMapService.GetIcon))
            {
                // Writing into args sends the value back through the by-reference parameter in
                // that slot. The view's tint colour comes from there, and the icon itself is null.
                args[1] = Microsoft.Maui.Graphics.Colors.Red;
                return null;
            }

            throw new NotSupportedException(targetMethod.Name);
        }
    }

    /// <summary>
    /// Every source sits at latitude 45.5, longitude -73.6, which the rectangle test uses as its
    /// centre. Each call gets a new GuidValue.
    /// </summary>
    private static SdkMapObject Source(Guid type, string data = null) => new()
    {
        GuidValue = Guid.NewGuid(),
        Type = type,
        Latitude = 45.5,
        Longitude = -73.6,
        Data = data,
    };

    /// <summary>
    /// Each type id should map to its filter name and back again. Two different ids both map to
    /// Shapes, and an unknown id yields null, for which the reverse lookup is skipped.
    /// </summary>
    [Theory]
    [InlineData("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6", "Cameras")]
    [InlineData("38DA933C-2B98-4B99-ADA4-A7DD2EF87CD2", "LprUnits")]
    [InlineData("79112DA3-3D3F-443E-8109-F2EA29D85035", "Shapes")]
    [InlineData("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118", "Shapes")]
    [InlineData("00000000-0000-0000-0000-000000000001", null)]
    public void Names_the_entity_type_of_a_map_object_as_the_map_filter_does(string type, string expected)
    {
        var mapObject = Source(new Guid(type));
        Assert.Equal(expected, mapObject.GetEntityTypeName());
        if (expected is not null)
            Assert.Contains(mapObject.Type, expected.GetMapObjectTypeIdsFromEntityType());
    }

    [Fact]
    public async Task Fetches_the_entity_once_and_the_view_takes_its_name()
    {
        // The proxy serves both as the IMapService passed to the view and, cast back, as the fake
        // whose counter and entity the test sets.
        var proxy = DispatchProxy.Create<IMapService, PrefetchingMapService>();
        var service = (PrefetchingMapService)proxy;
        var entityId = Guid.NewGuid();
        var user = new UserEntity();
        user.Name = "Lobby camera";
        service.Entity = user;

        var mapObject = new EntityMapObject(Guid.NewGuid(), Source(EntityTypeId.Camera), entityId);
        var view = new TestView(proxy, mapObject);
        var updates = 0;
        view.Updated += (_, _) => updates++;
        // The tint is read from the icon call made while the view is constructed, before any
        // prefetch.
        Assert.Equal(Microsoft.Maui.Graphics.Colors.Red, view.TintColor);
        Assert.Equal(entityId, view.EntityId);

        // Prefetching first through the view and then directly on the map object must still make a
        // single fetch, so the second call is expected to find the entity already held.
        await view.PrefetchEntity();
        await mapObject.PrefetchEntityAsync(proxy);

        Assert.Equal(1, service.Fetches);
        Assert.True(mapObject.IsPrefetched);
        Assert.Equal("Lobby camera", view.Name);
        Assert.True(updates > 0);
        // Source holds the entity id given to the constructor, not the SDK object's GuidValue.
        Assert.Equal(entityId, mapObject.Source);
    }

    /// <summary>
    /// The view base is generic, and this sealed subclass fixes it to EntityMapObject so the test
    /// can construct one.
    /// </summary>
    private sealed class TestView(IMapService mapService, EntityMapObject mapObject) : EntityMapObjectViewBase<EntityMapObject>(mapService, mapObject);

    [Fact]
    public void Keeps_the_id_of_a_map_object_loaded_from_the_server_or_set_here()
    {
        var id = Guid.NewGuid();
        var loaded = new SdkMapObject();
        // One object gets its id from the JSON Guid field and the other from GuidValue. Both must
        // surface as the EntityMapObject's GuidValue rather than as its first constructor
        // argument.
        loaded.LoadFields(new Newtonsoft.Json.Linq.JObject { ["Guid"] = id, ["Type"] = EntityTypeId.Camera });
        var made = Source(EntityTypeId.Camera);
        made.GuidValue = id;

        Assert.All(new[] { loaded, made }, source => Assert.Equal(id, new EntityMapObject(Guid.NewGuid(), source, null).GuidValue));
    }

    [Fact]
    public void Reads_the_outline_and_style_of_shapes_from_their_data()
    {
        // XML data lists points as space-separated latitude,longitude pairs, three here, along
        // with colour, a border thickness applied to each side, and opacity.
        var xml = new PolygonMapObject(Guid.NewGuid(),
            Source(EntityTypeId.Polygon, "<Polygon Background=\"#FF0000\" BorderThickness=\"3\" Opacity=\"0.5\" Points=\"45.1,-73.1 45.2,-73.2 45.3,-73.1\" />"),
            null);
        Assert.Equal(3, xml.Points.Count);
        Assert.Equal(45.2, xml.Points[1].Latitude);
        Assert.Equal(Microsoft.Maui.Graphics.Color.FromArgb("#FF0000"), xml.Background);
        Assert.Equal(3d, xml.BorderThickness.Left);
        Assert.Equal(0.5, xml.Opacity);
        // Shapes are expected to stay out of marker clustering.
        Assert.False(xml.IsClusterable);

        var area = Guid.NewGuid();
        // JSON points may be objects or two-element arrays. The array [3,4] reads as latitude 3,
        // longitude 4, as the check on the second point's longitude shows. The third constructor
        // argument becomes both the associated area and the entity id.
        var json = new AreaPolygonMapObject(Guid.NewGuid(),
            Source(EntityTypeId.Area, "{\"Points\":[{\"Latitude\":1,\"Longitude\":2},[3,4]],\"Links\":[\"" + Guid.NewGuid() + "\"]}"),
            area);
        Assert.Equal(2, json.Points.Count);
        Assert.Equal(4d, json.Points[1].Longitude);
        Assert.Single(json.Links);
        Assert.Equal(area, json.AssociatedAreaId);
        Assert.Equal(area, json.EntityId);

        // Unparsable XML must not throw: the points come back empty and opacity falls back to 1.
        var broken = new PolygonMapObject(Guid.NewGuid(), Source(EntityTypeId.Polygon, "<Polygon"), null);
        Assert.Empty(broken.Points);
        Assert.Equal(1d, broken.Opacity);
    }

    [Fact]
    public void Makes_the_corners_of_a_rectangle_from_its_centre_and_size()
    {
        // Only width and height are given, and the four corners are computed around the source
        // position.
        var rectangle = new RectangleMapObject(Guid.NewGuid(), Source(EntityTypeId.Rectangle, "<Rectangle Width=\"200\" Height=\"100\" />"), null);

        Assert.Equal(4, rectangle.Points.Count);
        // A height of 100 m gives a half-height of 50 m, which is about 0.00045 degrees of
        // latitude at roughly 111 km per degree. That falls inside the 0.0004 to 0.0005 band. The
        // 200 m width lies along longitude and does not move latitude.
        Assert.All(rectangle.Points, p => Assert.InRange(Math.Abs(p.Latitude - 45.5), 0.0004, 0.0005));
        // The corners average to the centre to six decimals, so the rectangle is symmetric about
        // its source point.
        Assert.Equal(45.5, rectangle.Points.Average(p => p.Latitude), 6);
        Assert.Equal(-73.6, rectangle.Points.Average(p => p.Longitude), 6);
    }
}

public class BufferedImageTests
{
    [Fact]
    public void Decodes_an_image_once_and_shares_it_by_key()
    {
        using var bitmap = new SkiaSharp.SKBitmap(4, 3);
        bitmap.Erase(SkiaSharp.SKColors.Red);
        using var png = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
        // The cache is static and shared by every test, so a fresh key per run keeps this test
        // from seeing an entry left by another.
        var key = "test-" + Guid.NewGuid();

        Assert.False(Lantedor.Mobile.Core.Services.BufferedImageProvider.Contains(key));
        Assert.Null(Lantedor.Mobile.Core.Services.BufferedImageProvider.GetBufferedImage(key, null));

        var image = Lantedor.Mobile.Core.Services.BufferedImageProvider.AddBufferedImage(key, png.AsStream());
        Assert.Equal(4, image.Image.Width);
        Assert.Same(image, Lantedor.Mobile.Core.Services.BufferedImageProvider.GetBufferedImage(key, null));
        // Adding again under a known key returns the cached image and ignores the new stream, even
        // an empty one.
        Assert.Same(image, Lantedor.Mobile.Core.Services.BufferedImageProvider.AddBufferedImage(key, new MemoryStream()));

        // Round-tripping through ToBase64 and decoding again must keep the red fill.
        using var decoded = SkiaSharp.SKBitmap.Decode(Convert.FromBase64String(image.ToBase64()));
        Assert.Equal(SkiaSharp.SKColors.Red, decoded.GetPixel(1, 1));

        // Bytes that are not an image give null rather than an exception.
        Assert.Null(Lantedor.Mobile.Core.Services.BufferedImageProvider.AddBufferedImage("not-an-image-" + Guid.NewGuid(), new MemoryStream([1, 2, 3])));
    }
}
