/*
 * Creates one marker view per mobile-user map object and hands each view the same map, caching and
 * device-info services given to the constructor. The work is synchronous, so the list comes back
 * as an already completed task, and Dispose has nothing to release.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Maps.PersistentSettings;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Components.MapObjectProviders;

/// <summary>
/// Builds views only for MobileMapObject instances; any other map object is skipped without error.
/// </summary>
public sealed class MobilesMapObjectViewBuilder : IMapObjectViewBuilder
{
    private static readonly Guid ComponentId = new Guid("{A9D7BDE8-372F-4A3B-8B1B-59937E10C51E}");
    private readonly IMapService _mapService;
    private readonly ICachingService _cachingService;
    private readonly IDeviceInfoService _deviceInfoService;
    public Guid UniqueId => ComponentId;
    public int Priority => 50;

    public MobilesMapObjectViewBuilder(IMapService mapService, ICachingService cachingService, IDeviceInfoService deviceInfoService)
    {
        _mapService = mapService;
        _cachingService = cachingService;
        _deviceInfoService = deviceInfoService;
    }

    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        List<IMapObjectView> result = new List<IMapObjectView>();
        // Views keep the input order, and an empty input yields an empty list.
        foreach (var mapObject in mapObjects)
        {
            if (mapObject is MobileMapObject mobileMapObject)
            {
                // Each call builds new view objects, so two calls for the same object give two
                // separate views.
                result.Add(new MobileMapObjectView(_mapService, _cachingService, _deviceInfoService, mobileMapObject));
            }
        }
        return Task.FromResult<IList<IMapObjectView>>(result);
    }

    public void Dispose()
    {
        // Do nothing
    }
}
