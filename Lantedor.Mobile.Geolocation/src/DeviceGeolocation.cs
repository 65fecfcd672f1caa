using System;

namespace Lantedor.Mobile.Geolocation
{
    /// <summary>
    /// Device geolocation value
    /// </summary>
    public sealed record DeviceGeolocation
    {
        /// <summary>
        /// Default value
        /// </summary>
        public static DeviceGeolocation Default { get; } = new();

        /// <summary>
        /// Horizontal accuracy, in meters
        /// </summary>
        public double Accuracy { get; init; }

        /// <summary>
        /// Altitude, in meters
        /// </summary>
        public double Altitude { get; init; }

        /// <summary>
        /// Altitude accuracy, in meters
        /// </summary>
        public double AltitudeAccuracy { get; init; }

        /// <summary>
        /// Heading (bearing), in degrees
        /// </summary>
        public double Heading { get; init; }

        /// <summary>
        /// Latitude, in degrees
        /// </summary>
        public double Latitude { get; init; }

        /// <summary>
        /// Longitude, in degrees
        /// </summary>
        public double Longitude { get; init; }

        /// <summary>
        /// Device speed while mocing, in meters per second
        /// </summary>
        public double Speed { get; init; }

        /// <summary>
        /// UTC timestamp of location data
        /// </summary>
        public DateTimeOffset Timestamp { get; init; }

        /// <summary>
        /// Add a public parameterless constructor, required for serialization
        /// </summary>
        public DeviceGeolocation() { }

        /// <summary>
        /// Initializes a new instance of <see cref="DeviceGeolocation" />
        /// </summary>
        /// <param name="accuracy">Horizontal accuracy, in meters</param>
        /// <param name="altitude">Altitude, in meters</param>
        /// <param name="altitudeAccuracy">Altitude accuracy, in meters</param>
        /// <param name="heading">Heading (bearing), in degrees</param>
        /// <param name="latitude">Latitude, in degrees</param>
        /// <param name="longitude">Longitude, in degrees</param>
        /// <param name="speed">Device speed while mocing, in meters per second</param>
        /// <param name="timestamp">UTC timestamp of location data</param>
        public DeviceGeolocation(double accuracy, double altitude, double altitudeAccuracy, double heading, double latitude, double longitude, double speed, DateTimeOffset timestamp)
        {
            // Values are stored as given, with no range checks on latitude, longitude or heading.
            Accuracy = accuracy;
            Altitude = altitude;
            AltitudeAccuracy = altitudeAccuracy;
            Heading = heading;
            Latitude = latitude;
            Longitude = longitude;
            Speed = speed;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Calculates the distance in between this instance and the specified <paramref name="other"/> in meters.
        /// </summary>
        /// <param name="other">Other <see cref="DeviceGeolocation"/> </param>
        /// <returns>The distance in between this instance and the specified <paramref name="other"/> in meters</returns>
        public double CalculateDistance(DeviceGeolocation other)
        {
            // Both sides go through ToLocation, so the MAUI distance sees the same fields as this
            // record.
            var thisLocation = this.ToLocation();
            var otherLocation = other.ToLocation();
            // MAUI returns kilometers and the result is scaled to meters, e.g. 0.25 km gives 250
            // m.
            return Microsoft.Maui.Devices.Sensors.Location.CalculateDistance(thisLocation, otherLocation, Microsoft.Maui.Devices.Sensors.DistanceUnits.Kilometers) * 1000; // 1000 = to meters
        }
    }
}
