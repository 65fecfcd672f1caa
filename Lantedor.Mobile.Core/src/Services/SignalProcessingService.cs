using Lantedor.Mobile.Geolocation;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="ISignalProcessingService"/> with a one-dimensional Kalman filter on latitude and
    /// longitude: each reading is weighted by its accuracy against the filter's own uncertainty,
    /// which grows with the time elapsed since the previous reading.
    /// </summary>
    public sealed class SignalProcessingService : ISignalProcessingService
    {
        /// <summary>
        /// How fast, in meters per second, the position is expected to drift between readings.
        /// </summary>
        private const double ProcessNoiseInMetersPerSecond = 3;

        /// <summary>
        /// Readings claiming a better accuracy than this, in meters, are counted at this accuracy.
        /// </summary>
        private const double MinimumAccuracyInMeters = 1;

        private readonly object _lock = new();
        private double _latitude;
        private double _longitude;
        private double _variance = -1;
        private DateTimeOffset _timestamp;

        /// <inheritdoc />
        public DeviceGeolocation GeolocationKalmanFiltering(DeviceGeolocation position)
        {
            if (position is null)
            {
                return null;
            }

            var accuracy = Math.Max(position.Accuracy, MinimumAccuracyInMeters);
            lock (_lock)
            {
                if (_variance < 0)
                {
                    // First reading: taken as is.
                    _latitude = position.Latitude;
                    _longitude = position.Longitude;
                    _variance = accuracy * accuracy;
                    _timestamp = position.Timestamp;
                }
                else
                {
                    var elapsedSeconds = (position.Timestamp - _timestamp).TotalSeconds;
                    if (elapsedSeconds > 0)
                    {
                        _variance += elapsedSeconds * ProcessNoiseInMetersPerSecond * ProcessNoiseInMetersPerSecond;
                        _timestamp = position.Timestamp;
                    }

                    var gain = _variance / (_variance + accuracy * accuracy);
                    _latitude += gain * (position.Latitude - _latitude);
                    _longitude += gain * (position.Longitude - _longitude);
                    _variance = (1 - gain) * _variance;
                }

                return position with
                {
                    Latitude = _latitude,
                    Longitude = _longitude,
                    Accuracy = Math.Sqrt(_variance)
                };
            }
        }
    }
}
