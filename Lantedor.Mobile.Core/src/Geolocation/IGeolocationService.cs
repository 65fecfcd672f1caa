using Lantedor.Mobile.Geolocation;
using GeolocationError = Lantedor.Mobile.Geolocation.GeolocationError;

namespace Lantedor.Mobile.Core.Geolocation
{
    /// <summary>
    /// Gives the device's position, once or to listeners.
    /// </summary>
    public interface IGeolocationService
    {
        /// <summary>
        /// Raised when location services are switched on or off.
        /// </summary>
        event EventHandler<bool> GeolocationEnabledChanged;

        /// <summary>
        /// Raised when a position cannot be had while listening.
        /// </summary>
        event EventHandler<GeolocationError> PositionError;

        /// <summary>
        /// Gets whether the device can locate itself.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets whether location services are switched on.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets the current position, or null when it cannot be had.
        /// </summary>
        Task<DeviceGeolocation?> GetPositionAsync();

        /// <summary>
        /// Starts giving positions to <paramref name="listener"/>.
        /// </summary>
        void AddListener(IGeolocationListener listener);

        /// <summary>
        /// Stops giving positions to <paramref name="listener"/>.
        /// </summary>
        void RemoveListener(IGeolocationListener listener);
    }
}
