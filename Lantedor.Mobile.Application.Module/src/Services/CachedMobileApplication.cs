/*
 * Holds one copy of the mobile application entity fetched through the workspace client. It fetches
 * again only when the client's MobileApplicationId differs from the ID of the last successful
 * fetch. UpdatePosition first refreshes that copy, then writes the device position and the local
 * time zone onto it.
 */
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Service to help keep track of the mobile application entity.
/// </summary>
internal sealed class CachedMobileApplication : ICachedMobileApplication
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ILogger _logger;
    /// <summary>
    /// This starts at Guid.Empty, so while the client also reports Guid.Empty no fetch happens and
    /// GetApplicationAsync returns null.
    /// </summary>
    private Guid _cachedMobileAppId = Guid.Empty;
    private IMobileApplicationEntity? _cachedApplicationEntity;

    /// <summary>
    /// Constructor.
    /// </summary>
    public CachedMobileApplication(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, ILogger<CachedMobileApplication> logger)
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _logger = logger;
    }

    public async Task<IMobileApplicationEntity?> GetApplicationAsync()
    {
        var currentAppId = _workspaceSecurityCenterClient.MobileApplicationId;
        if (currentAppId != _cachedMobileAppId)
        {
            try
            {
               // Only the listed properties are requested, which are the same fields that
               // UpdatePosition writes.
               _cachedApplicationEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IMobileApplicationEntity>(currentAppId, ["Altitude", "Heading", "Speed", "Latitude", "Longitude", "TimeZoneId"]);
               _cachedMobileAppId = currentAppId;
            }
            catch (Exception ex)
            {
                // Resetting the ID makes the next call try the fetch again. Meanwhile the entity
                // from an earlier successful fetch, if any, is still returned.
                _cachedMobileAppId = Guid.Empty;
                _logger.LogError(ex, "Unable to get current mobile application. {message}", ex.Message);
            }
        }

        return _cachedApplicationEntity;
    }


    /// <summary>
    /// Updates the position of the application entity.
    /// </summary>
    public async Task<bool> UpdatePosition(DeviceGeolocation position)
    {
        //refresh cache if needed.
        await GetApplicationAsync();

        if (_cachedApplicationEntity != null)
        {
            _cachedApplicationEntity.Latitude = position.Latitude;
            _cachedApplicationEntity.Longitude = position.Longitude;
            _cachedApplicationEntity.Altitude = position.Altitude;
            _cachedApplicationEntity.Speed = position.Speed;
            _cachedApplicationEntity.Heading = position.Heading;
            _cachedApplicationEntity.TimeZoneId = TimeZoneInfo.Local.Id;

            return true;
        }

        // False means no entity has been fetched, so the position was not applied.
        return false;
    }
}
