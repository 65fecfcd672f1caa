using Lantedor.Mobile.Geolocation;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Smooths noisy sensor readings.
    /// </summary>
    public interface ISignalProcessingService
    {
        /// <summary>
        /// Feeds <paramref name="position"/> to a Kalman filter over the positions given so far and
        /// returns the filtered position.
        /// </summary>
        DeviceGeolocation GeolocationKalmanFiltering(DeviceGeolocation position);
    }
}
