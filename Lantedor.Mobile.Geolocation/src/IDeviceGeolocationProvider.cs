using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Geolocation
{
    /// <summary>
    /// For Geolocation API usage
    /// </summary>
    public interface IDeviceGeolocationProvider
    {
        /// <summary>
        /// Gets a value indicating whether this instance is listening for location changes.
        /// </summary>
        bool IsListening { get; }

        /// <summary>
        /// Gets or sets the desired accuracy of location requests.
        /// </summary>
        double DesiredAccuracy { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is geolocation enabled.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is geolocation available.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Starts listening for location changes.
        /// </summary>
        /// <param name="minimumTime">The minimum time.</param>
        /// <param name="minimumDistance">The minimum distance.</param>
        /// <param name="includeHeading">If set to <c>true</c> include heading.</param>
        /// <param name="listenerSettings">The listener settings.</param>
        /// <returns>A Task</returns>
        System.Threading.Tasks.Task StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings? listenerSettings = null);

        /// <summary>
        /// Stops listening for location changes.
        /// </summary>
        /// <returns>A Task</returns>
        Task StopListeningAsync();

        /// <summary>
        /// Occurs when position has changed.
        /// </summary>
        event EventHandler<GeolocationChangedEventArgs> OnPositionChanged;

        /// <summary>
        /// Occurs when position calcul has on error occured.
        /// </summary>
        event EventHandler<GeolocationErrorEventArgs> OnPositionError;

        /// <summary>
        /// Retrieves cached location info from the last snapshot that was taken. In some scenarios this can be null such as a fresh device reset where there is no GPS data available.
        /// </summary>
        /// <returns>A <see cref="DeviceGeolocation" /> instance</returns>
        Task<DeviceGeolocation?> GetLastKnownLocationAsync();

        /// <summary>
        /// Retrieves the current device position information.
        /// </summary>
        /// <param name="timeout">Timeout before cancelling the call</param>
        /// <param name="cancellationToken">Cancellation token for cancelling the call</param>
        /// <param name="includeHeading">If set to <c>true</c> include heading.</param>
        /// <returns>A <see cref="DeviceGeolocation" /> instance</returns>
        Task<DeviceGeolocation?> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? cancellationToken = null, bool includeHeading = false);
    }
}
