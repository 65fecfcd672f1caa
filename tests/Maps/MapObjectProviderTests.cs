/*
 * Tests the map object provider base through a small subclass. The allowed-type service narrows
 * the provider's supported entity types to those the user may see, and a map filter narrows that
 * set further but never widens it. Queries and searches skip the subclass entirely when the map is
 * not geo-referenced but must be, or when nothing is left allowed. Invalidations reach listeners
 * until the provider is disposed.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using SdkMapObject = Lantedor.Sdk.Rest.Client.Client.Model.MapEntity.MapObject;

namespace Lantedor.Tests.Maps;

public class MapObjectProviderTests
{
    private sealed class AllowOnly(params string[] allowed) : IAllowedEntityTypeService
    {
        /// <summary>
        /// Returns the intersection of the offered types with the types given to the constructor.
        /// </summary>
        public ISet<string> RetrieveFrom(in ICollection<string> entityTypes) => entityTypes.Where(allowed.Contains).ToHashSet();
    }

    /// <summary>
    /// Counts the calls that reach PerformQueryAsync, so the tests can see whether the base class
    /// skipped the query. It also exposes the allowed set and a way to fire invalidations.
    /// </summary>
    private sealed class Provider(IAllowedEntityTypeService service, bool requiresGeoReference) : MapObjectProviderBase(service)
    {
        public int Queries { get; private set; }

        public override Guid UniqueId { get; } = Guid.NewGuid();

        public override bool RequiresGeoReference => requiresGeoReference;

        /// <summary>
        /// With AllowOnly("Cameras", "Doors"), Alarms is dropped from these three types.
        /// </summary>
        protected override ISet<string> SupportedEntityTypes => new HashSet<string> { "Cameras", "Doors", "Alarms" };

        public ISet<string> Allowed => AllowedEntityTypes;

        protected override Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
        {
            Queries++;
            return Task.FromResult<IList<IMapObject>>(new List<IMapObject> { new SdkMapObject() });
        }

        public void Change(InvalidatedEventArgs args) => FireInvalidate(args);
    }

    /// <summary>
    /// Each map gets a fresh id and bounds around (45, −73); only the geo-referenced flag varies
    /// between tests.
    /// </summary>
    private static MapContext Map(bool geoReferenced) => new(Guid.NewGuid(), new GeoBounds(new GeoCoordinate(45, -73), 100), geoReferenced);

    [Fact]
    public void Gives_the_types_the_user_may_see_narrowed_by_the_map_filter()
    {
        var provider = new Provider(new AllowOnly("Cameras", "Doors"), false);

        Assert.Equal(new[] { "Cameras", "Doors" }, provider.GetSupportedEntityTypes().OrderBy(x => x));
        Assert.Equal(new[] { "Cameras", "Doors" }, provider.Allowed.OrderBy(x => x));

        // The filter {Doors, Alarms} meets the allowed {Cameras, Doors} and leaves {Doors}. Alarms
        // stays out because the user may not see it.
        provider.UpdateAllowedEntityType(new HashSet<string> { "Doors", "Alarms" });
        Assert.Equal(new[] { "Doors" }, provider.Allowed);
        // The filter never widens what the user may see: the filter page still lists both.
        Assert.Equal(2, provider.GetSupportedEntityTypes().Count());
    }

    [Fact]
    public async Task Does_not_query_maps_it_cannot_show()
    {
        var geoOnly = new Provider(new AllowOnly("Cameras"), requiresGeoReference: true);
        // A provider that needs geo-reference returns nothing on a plain map and never calls
        // PerformQueryAsync.
        Assert.Empty(await geoOnly.QueryAsync(Map(geoReferenced: false)));
        Assert.Equal(0, geoOnly.Queries);
        Assert.Single(await geoOnly.QueryAsync(Map(geoReferenced: true)));

        var filteredOut = new Provider(new AllowOnly("Cameras"), false);
        // A filter of Doors against a user allowed only Cameras leaves an empty allowed set. The
        // provider then reports itself unsupported, and its query and search both return empty
        // without a query.
        filteredOut.UpdateAllowedEntityType(new HashSet<string> { "Doors" });
        Assert.False(filteredOut.IsSupported(null));
        Assert.Empty(await filteredOut.QueryAsync(Map(geoReferenced: true)));
        Assert.Empty(await filteredOut.SearchAsync(new MapSearcherContext("lobby", MapSearchType.Entities, Guid.NewGuid(), null, null)));
        Assert.Equal(0, filteredOut.Queries);
    }

    [Fact]
    public void Tells_the_map_which_objects_changed()
    {
        var provider = new Provider(new AllowOnly("Cameras"), false);
        object sender = null;
        InvalidatedEventArgs received = null;
        provider.Invalidated += (s, e) => (sender, received) = (s, e);

        var moved = new SdkMapObject();
        provider.Change(new InvalidatedEventArgs(toModify: [moved]));

        Assert.Same(provider, sender);
        // Only the modified list was given, so the added and removed lists come out null rather
        // than empty.
        Assert.Null(received.AddedItems);
        Assert.Null(received.RemovedItems);
        Assert.Same(moved, Assert.Single(received.InvalidatedItems));

        provider.Dispose();
        // After Dispose the handler no longer runs, so received still holds the earlier change.
        provider.Change(new InvalidatedEventArgs());
        Assert.Same(moved, Assert.Single(received.InvalidatedItems));
    }
}
