/*
 * Static entry point that forwards every property, method and event to a single shared
 * DeviceGeolocationProvider held in Default, so all callers share one listening state and one
 * DesiredAccuracy. GeolocationException carries the GeolocationError the provider reports.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Geolocation
{
    public static class Geolocation
    {
        public static bool IsListening => Default.IsListening;
        public static double DesiredAccuracy { get => Default.DesiredAccuracy; set => Default.DesiredAccuracy = value; }
        public static bool IsEnabled => Default.IsEnabled;
        public static bool IsAvailable => Default.IsAvailable;

        public static Task<DeviceGeolocation?> GetPositionAsync(TimeSpan? timeout, CancellationToken? cancellationToken, bool includeHeading = false)
            => Default.GetPositionAsync(timeout, cancellationToken, includeHeading);

        public static Task<DeviceGeolocation?> GetLastKnownPositionAsync()
            => Default.GetLastKnownLocationAsync();

        public static Task StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings? listenerSettings = null)
            => Default.StartListeningAsync(minimumTime, minimumDistance, includeHeading, listenerSettings);

        public static Task StopListeningAsync()
            => Default.StopListeningAsync();

        /// <summary>
        /// Subscriptions go straight onto the shared provider's event, so removing a handler here
        /// removes it there too.
        /// </summary>
        public static event EventHandler<GeolocationChangedEventArgs>? OnPositionChanged
        {
            add => Default.OnPositionChanged += value;
            remove => Default.OnPositionChanged -= value;
        }

        public static event EventHandler<GeolocationErrorEventArgs>? OnPositionError
        {
            add => Default.OnPositionError += value;
            remove => Default.OnPositionError -= value;
        }

        /// <summary>
        /// Created once when the class is first used; the other static members read it at call
        /// time.
        /// </summary>
        public static IDeviceGeolocationProvider Default { get; } = new DeviceGeolocationProvider();
    }

    public sealed class GeolocationException : Exception
    {
        public GeolocationError Error { get; private set; }
        /// <summary>
        /// The message embeds the enum name, for example "A geolocation error occured:
        /// Unauthorized".
        /// </summary>
        public GeolocationException(GeolocationError error)
            : base($"A geolocation error occured: {error}")
            => Error = error;
    }
}
