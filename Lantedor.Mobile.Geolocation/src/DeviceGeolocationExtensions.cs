/*
 * Maps a DeviceGeolocation onto a Maui Location so Maui's distance calculation can run on it;
 * AltitudeAccuracy goes to VerticalAccuracy and Heading to Course, the reverse of the mapping in
 * ToDeviceGeolocation.
 */
namespace Lantedor.Mobile.Geolocation
{
    internal static class DeviceGeolocationExtensions
    {
        public static Microsoft.Maui.Devices.Sensors.Location ToLocation(this DeviceGeolocation deviceGeolocation)
            => new()
            {
                Accuracy = deviceGeolocation.Accuracy,
                Altitude = deviceGeolocation.Altitude,
                VerticalAccuracy = deviceGeolocation.AltitudeAccuracy,
                Course = deviceGeolocation.Heading,
                Latitude = deviceGeolocation.Latitude,
                Longitude = deviceGeolocation.Longitude,
                Speed = deviceGeolocation.Speed,
                Timestamp = deviceGeolocation.Timestamp,
            };
    }
}
