/*
 * Picks the icon shown for an intrusion-detection object. ResolveAsync switches on the target's
 * runtime type. Area entities get the fixed zone icon at once. Device entities go through a cached
 * lookup that downloads the entity and maps an input device to an icon from its input type and an
 * output device to the relay icon. Map objects are resolved from their type and, for devices, from
 * the entity their Link points to. Anything else resolves to null.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.IntrusionDetection.Converters;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal sealed class IconResolver : IconResolverBase
{
    private static readonly string CACHE_ITEM_PREFIX = "intrusionIcon";
    private const Icons IntrusionAreaIcon = Icons.IntrusionDetectionZone;
    private readonly IIntrusionEntityDownloader _intrusionEntityDownloader;
    private readonly IntrusionInputDeviceTypeToIconConverter _intrusionInputDeviceTypeToIconConverter;
    private readonly ICache _cache;

    public IconResolver(IIntrusionEntityDownloader intrusionEntityDownloader, ICache cache) : base(int.MaxValue)
    {
        _intrusionEntityDownloader = intrusionEntityDownloader;
        _intrusionInputDeviceTypeToIconConverter = new IntrusionInputDeviceTypeToIconConverter();
        _cache = cache;
    }

    public override Task<Icons?> ResolveAsync(object target)
    {
        switch (target)
        {
            // Cases are tested in order, so an object that matches the area case is never treated
            // as a device or a map object.
            case IIntrusionAreaEntity:
                return Task.FromResult<Icons?>(IntrusionAreaIcon);
            case IDeviceEntity deviceEntity:
                return GetIntrusionDeviceIconAsync(deviceEntity);
            case IMapObject mapObject:
                return GetMapObjectIconAsync(mapObject);
            default:
                return Task.FromResult<Icons?>(null);
        }
    }

    private async Task<Icons?> GetMapObjectIconAsync(IMapObject mapObject)
    {
        if (mapObject.Type == Sdk.Rest.Client.Client.Enumerations.EntityTypeId.IntrusionArea)
        {
            return IntrusionAreaIcon;
        }

        if (mapObject.Type == Sdk.Rest.Client.Client.Enumerations.EntityTypeId.Device)
        {
            // A device map object without a Link has nothing to download and falls through to the
            // null result.
            if (mapObject.Link.HasValue)
            {
                // The downloaded entity is cast with "as", so a non-device entity comes back as
                // null and yields no icon.
                var deviceEntity = await _intrusionEntityDownloader.GetEntityAsync(mapObject.Link.Value) as IDeviceEntity;
                return deviceEntity == null ? null : await GetIntrusionDeviceIconAsync(deviceEntity);
            }
        }

        return null;
    }

    private Task<Icons?> GetIntrusionDeviceIconAsync(IDeviceEntity deviceEntity)
    {
        // The lookup is cached per device Id. On a miss the entity is fetched again by Id and
        // sorted by its downloaded type; anything other than an input or output device gives null.
        var cacheKey = GetCacheEntryKey(deviceEntity);
        return _cache.GetOrCreateAsync(
            cacheKey,
            async () =>
            {
                IEntity intrusionDeviceEntity = await _intrusionEntityDownloader.GetEntityAsync(deviceEntity.Id);

                return intrusionDeviceEntity switch
                {
                    IIntrusionInputDeviceEntity intrusionInputDeviceEntity => _intrusionInputDeviceTypeToIconConverter.Convert(intrusionInputDeviceEntity.InputType),
                    IOutputDeviceEntity => Icons.IntrusionDetectionRelay,
                    _ => default(Icons?)
                };
            },
            LowPriorityCacheOptions);
    }

    /// <summary>
    /// The key is the fixed prefix followed by the device Id, so repeated lookups for the same
    /// device reuse one cache entry.
    /// </summary>
    internal static string GetCacheEntryKey(IDeviceEntity aDeviceEntity) => $"{CACHE_ITEM_PREFIX}{aDeviceEntity.Id}";
}
