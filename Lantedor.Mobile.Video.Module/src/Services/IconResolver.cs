/*
 * Maps a sender object to a video icon. Map objects resolve by their entity type, and a camera map
 * object follows its link to the camera entity. Camera entities whose sub-type field is loaded map
 * directly. Those without it are fetched again by id with only that field, and the result is
 * cached per id with the low-priority options. Sequences get the slideshow icon, and anything
 * unmatched yields null.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.Video.Services
{
    internal class IconResolver : IconResolverBase
    {
        private static readonly string CACHE_ITEM_PREFIX = "videoIcon";

        private readonly IWorkspaceSecurityCenterClient _scClient;
        private readonly ICache _cache;
        
        public IconResolver(IWorkspaceSecurityCenterClient scClient, ICache cache) : base(int.MaxValue)
        {
	        _scClient = scClient;
	        _cache = cache;
        }

        public override async Task<Icons?> ResolveAsync(Object sender)
        {
            switch (sender)
            {
                case IMapObject mapObject:
                    return await GetCameraIconForMapObject(mapObject);
                case ICameraEntity cameraEntity:
                    // Only a loaded CameraSubType can be switched on; without it the entity is
                    // refetched through the cached lookup.
                    if (cameraEntity.HasField("CameraSubType"))
                    {
                        return GetCameraIconAsync(cameraEntity);
                    }

                    // Request is from payload message
                    return await GetCameraIconFromID(cameraEntity.Id);
                case ISequenceEntity:
                    return Icons.Video_Diaporama32;
            }

            return null;
        }

        private async Task<Icons?> GetCameraIconForMapObject(IMapObject mapObject)
        {
	        if (mapObject.Type == EntityTypeId.Camera)
	        {
		        // A camera map object with no link still gets the generic camera icon rather than
		        // null.
		        return mapObject.Link.HasValue ? await GetCameraIconFromID(mapObject.Link.Value) : Icons.Video_Camera;
	        }

	        if (mapObject.Type == EntityTypeId.Sequence)
	        {
		        return Icons.Video_Diaporama32;
	        }
	        
	        return null;
        }

        private async Task<Icons?> GetCameraIconFromID(Guid entityId)
        {
	        // The key is the prefix followed by the id, so each camera has one cache entry shared
	        // by map-object and entity lookups.
	        var key = CACHE_ITEM_PREFIX + entityId.ToString();
	        return await _cache.GetOrCreateAsync(key, async () =>
	        {
		        var cameraEntity = await _scClient.GetEntityAsync<ICameraEntity>(entityId, "CameraSubType");
		        return GetCameraIconAsync(cameraEntity);
	        }, LowPriorityCacheOptions);
        }

        private static Icons? GetCameraIconAsync(ICameraEntity cameraEntity)
        {
            // Any sub-type other than the three listed, including null, falls to the generic
            // camera icon.
            return cameraEntity.CameraSubType switch
            {
	            "PTZCamera" => Icons.Video_CPTZ32, // PTZ Camera
	            "GhostCamera" => Icons.Security_AccessControl_Crowd_Krowd4_32, // Ghost camera
	            "Sequence" => Icons.Video_Diaporama32, // Sequence
                _ => Icons.Video_Camera
            };
        }
    }
}
