using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services
{
    /// <summary>
    /// Provides a centralized access to services about device location
    /// </summary>
    internal class DeviceLocation : IDeviceLocation
    {
        private readonly IGeolocationService _geolocationService;
        private readonly ICachedMobileApplication _cachedMobileApplication;

        // Fallback position used as our latitude and longitude if none are available
        private static readonly GeoCoordinate LantedorHeadquartersPosition = new GeoCoordinate(45.478701, -73.761617);

        public DeviceLocation(ICachedMobileApplication cachedMobileApplication, IGeolocationService geolocationService)
        {
            _cachedMobileApplication = cachedMobileApplication;
            _geolocationService = geolocationService;
        }

        /// <summary>
        /// Provides the geocoordinate to use for the current login
        /// </summary>
        /// <returns>A geocoordinate</returns>
        public async Task<GeoCoordinate> GetGeoCoordinateAsync()
        {
            var latitude = 0d;
            var longitude = 0d;
            // Find out if we are using a connection configured location
            // or the physical device location
            if (!_geolocationService.IsAvailable || !_geolocationService.IsEnabled)
            {
                var cachedApplication = await _cachedMobileApplication.GetApplicationAsync();
                if (cachedApplication == null)
                {
                    return LantedorHeadquartersPosition;
                }

                latitude = cachedApplication.Latitude;
                longitude = cachedApplication.Longitude;
            }
            else
            {
                // A null position leaves both values at zero, which the check below turns into the
                // fallback.
                var position = await _geolocationService.GetPositionAsync();
                if (position != null)
                {
                    latitude = position.Latitude;
                    longitude = position.Longitude;
                }
            }

            // 0,0 is taken as "no position", so a real reading at exactly 0,0 also gives the
            // fallback.
            if (latitude.Equals(0d) && longitude.Equals(0d))
            {
                return LantedorHeadquartersPosition;
            }

            return new GeoCoordinate(latitude, longitude);
        }
    }
}
