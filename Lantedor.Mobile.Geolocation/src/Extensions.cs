/*
 * Converts between Maui sensor types and this library's types, used by the provider to turn Maui
 * results and events into DeviceGeolocation values and to turn an accuracy in meters into a Maui
 * accuracy level.
 */
using System.Collections.Generic;

namespace Lantedor.Mobile.Geolocation
{
    internal static class Extensions
    {
        /// <summary>
        /// Missing optional readings (accuracy, altitude, vertical accuracy, course, speed) become
        /// 0, so a real 0 cannot be told apart from an absent value.
        /// </summary>
        public static DeviceGeolocation ToDeviceGeolocation(this Microsoft.Maui.Devices.Sensors.Location location)
            => new(
                location.Accuracy!.GetValueOrDefault(),
                location.Altitude!.GetValueOrDefault(),
                location.VerticalAccuracy!.GetValueOrDefault(),
                location.Course!.GetValueOrDefault(),
                location.Latitude,
                location.Longitude,
                location.Speed!.GetValueOrDefault(),
                location.Timestamp);

        public static GeolocationChangedEventArgs ToGeolocationChangedEventArgs(this Microsoft.Maui.Devices.Sensors.GeolocationLocationChangedEventArgs args)
            => new(args.Location.ToDeviceGeolocation());

        public static GeolocationErrorEventArgs ToGeolocationErrorEventArgs(this Microsoft.Maui.Devices.Sensors.GeolocationListeningFailedEventArgs args)
            => new((GeolocationError)args.Error);

        /// <summary>
        /// Checked top to bottom: 600 gives Low, 500 and 250 give Medium, 100 and 0 give High, and
        /// negative values or NaN fall through to Default.
        /// </summary>
        public static Microsoft.Maui.Devices.Sensors.GeolocationAccuracy ToGeolocationAccuracy(this double accuracy)
            => accuracy switch
            {
                > 500 => Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.Low,
                > 100 => Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.Medium,
                >= 0 => Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.High,
                _ => Microsoft.Maui.Devices.Sensors.GeolocationAccuracy.Default,
            };
    }
}
