using Lantedor.Client;
using Lantedor.Mobile.Geolocation;

namespace Lantedor.Mobile.Core.Geolocation
{
    /// <summary>
    /// Conversions of device positions to the client's coordinate type.
    /// </summary>
    public static class DeviceGeolocationExtensions
    {
        /// <summary>
        /// Gives the latitude and longitude of <paramref name="deviceGeolocation"/>.
        /// </summary>
        public static GeoCoordinate ToGeoCoordinate(this DeviceGeolocation deviceGeolocation)
            => new GeoCoordinate(deviceGeolocation.Latitude, deviceGeolocation.Longitude);
    }
}
