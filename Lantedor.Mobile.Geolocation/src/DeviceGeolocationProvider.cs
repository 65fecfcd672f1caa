/*
 * Implements the geolocation provider on Android by wrapping Maui's static Geolocation API. The
 * one-shot calls GetPositionAsync and GetLastKnownLocationAsync first check the Android
 * LocationManager providers through IsEnabled and IsAvailable, then convert Maui results to
 * DeviceGeolocation. Listening subscribes to Maui's static LocationChanged and ListeningFailed
 * events in StartListeningAsync and unsubscribes in StopListeningAsync, so Stop must follow Start.
 * Each location update passes a distance filter, which keeps the last forwarded location in
 * instance state, before it is raised as OnPositionChanged.
 */
using Android.Locations;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Geolocation
{
    internal sealed class DeviceGeolocationProvider : IDeviceGeolocationProvider

    {
        public bool IsListening => Microsoft.Maui.Devices.Sensors.Geolocation.IsListeningForeground;

        public event EventHandler<GeolocationChangedEventArgs>? OnPositionChanged;
        public event EventHandler<GeolocationErrorEventArgs>? OnPositionError;

        /// <summary>
        /// Meters; it is turned into a Maui accuracy level by ToGeolocationAccuracy each time a
        /// request is built, so a change applies to the next request and not to a listening session
        /// already running.
        /// </summary>
        public double DesiredAccuracy { get; set; }

        /// <summary>
        /// Threshold in kilometers, matching the unit of the distance check in
        /// MauiGeolocation_LocationChanged.
        /// </summary>
        private double _listeningMinimumDistance;
        /// <summary>
        /// Last location actually forwarded to OnPositionChanged, or null before the first update
        /// of a listening session.
        /// </summary>
        private Microsoft.Maui.Devices.Sensors.Location? _listeningPreviousLocation;

        public async Task<DeviceGeolocation?> GetLastKnownLocationAsync()
        {
            // Throws rather than returning null when no provider is listed or no usable provider
            // is enabled.
            if (!IsEnabled || !IsAvailable) throw new GeolocationException(GeolocationError.PositionUnavailable);

            try
            {
                var mauiDeviceGeolocation = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLastKnownLocationAsync();
                // A null Maui result, such as when no cached fix exists, is passed through as
                // null.
                return mauiDeviceGeolocation?.ToDeviceGeolocation();
            }
            catch (GeolocationException geolocationException)
            {
                throw CreateGeolocationException(geolocationException);
            }
        }

        public Task StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading, ListenerSettings? listenerSettings)
        {
            // Add handlers
            Microsoft.Maui.Devices.Sensors.Geolocation.LocationChanged += MauiGeolocation_LocationChanged;
            Microsoft.Maui.Devices.Sensors.Geolocation.ListeningFailed += MauiGeolocation_ListeningFailed;

            var mauiDeviceGeolocationRequest = new Microsoft.Maui.Devices.Sensors.GeolocationListeningRequest()
            {
                MinimumTime = minimumTime,
                DesiredAccuracy = DesiredAccuracy.ToGeolocationAccuracy(),
            };

            // Divides by 1000 because the filter compares against kilometers: a minimumDistance of
            // 250 is stored as 0.25.
            _listeningMinimumDistance = minimumDistance / 1000; // 1000 = to meters

            return Microsoft.Maui.Devices.Sensors.Geolocation.StartListeningForegroundAsync(mauiDeviceGeolocationRequest);
        }

        private void MauiGeolocation_ListeningFailed(object? sender, Microsoft.Maui.Devices.Sensors.GeolocationListeningFailedEventArgs mauiGeolocationListeningFailedEventArgs)
        {
            // Maui's error value is converted onto GeolocationError by numeric cast.
            OnPositionError?.Invoke(sender, mauiGeolocationListeningFailedEventArgs.ToGeolocationErrorEventArgs());
        }

        private void MauiGeolocation_LocationChanged(object? sender, Microsoft.Maui.Devices.Sensors.GeolocationLocationChangedEventArgs mauiGeolocationLocationChangedEventArgs)
        {
            // The first update of a session always passes; later ones pass only when at least
            // _listeningMinimumDistance kilometers from the last forwarded location. With 0.25 and
            // three 0.1 km steps, the first two are dropped and the third, 0.3 km away, is
            // forwarded.
            if ((_listeningPreviousLocation is null) || (Microsoft.Maui.Devices.Sensors.Location.CalculateDistance(_listeningPreviousLocation, mauiGeolocationLocationChangedEventArgs.Location, Microsoft.Maui.Devices.Sensors.DistanceUnits.Kilometers) >= _listeningMinimumDistance))
            {
                // Updated only when forwarding, so small moves add up against the last reported
                // point instead of resetting the distance each time.
                _listeningPreviousLocation = mauiGeolocationLocationChangedEventArgs.Location;
                OnPositionChanged?.Invoke(sender, mauiGeolocationLocationChangedEventArgs.ToGeolocationChangedEventArgs());
            }
        }

        public Task StopListeningAsync()
        {
            // Clearing makes the first update of the next session pass the filter unconditionally.
            _listeningPreviousLocation = null;

            // Remove handlers
            Microsoft.Maui.Devices.Sensors.Geolocation.LocationChanged -= MauiGeolocation_LocationChanged;
            Microsoft.Maui.Devices.Sensors.Geolocation.ListeningFailed -= MauiGeolocation_ListeningFailed;

            // Maui's stop call returns nothing to await, so a completed task is returned.
            Microsoft.Maui.Devices.Sensors.Geolocation.StopListeningForeground();
            return Task.CompletedTask;
        }

        public async Task<DeviceGeolocation?> GetPositionAsync(TimeSpan? timeout, CancellationToken? cancellationToken, bool includeHeading)
        {
            if (!IsEnabled || !IsAvailable) throw new GeolocationException(GeolocationError.PositionUnavailable);

            // DesiredAccuracy in meters is mapped to a Maui level; for example 50 gives High.
            var mauiDeviceGeolocationRequest = new Microsoft.Maui.Devices.Sensors.GeolocationRequest() { DesiredAccuracy = DesiredAccuracy.ToGeolocationAccuracy() };

            // Without a timeout the Maui request keeps its own default timeout.
            if (timeout.HasValue)
            {
                mauiDeviceGeolocationRequest.Timeout = timeout.Value;
            }

            // Picks the Maui overload with or without a token depending on whether one was
            // supplied.
            DeviceGeolocation? deviceLocation = cancellationToken.HasValue
                ? (await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync(mauiDeviceGeolocationRequest, cancellationToken.Value))?.ToDeviceGeolocation()
                : (await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync(mauiDeviceGeolocationRequest))?.ToDeviceGeolocation();
            // A null Maui result becomes PositionUnavailable, so this method returns a location or
            // throws.
            return deviceLocation ?? throw new GeolocationException(GeolocationError.PositionUnavailable);
        }

        /// <summary>
        /// Rebuilds the exception with the same Error; a value outside the two enum members throws
        /// ArgumentOutOfRangeException instead.
        /// </summary>
        private static GeolocationException CreateGeolocationException(GeolocationException geolocationException)
            => geolocationException.Error switch
            {
                GeolocationError.PositionUnavailable => new GeolocationException(GeolocationError.PositionUnavailable),
                GeolocationError.Unauthorized => new GeolocationException(GeolocationError.Unauthorized),
                _ => throw new ArgumentOutOfRangeException(),
            };

        #region Properties and methods copy from Maui for Android
        private LocationManager? _locationManager;

        private LocationManager? _manager
        {
            // Looked up from the application context and cached; if the lookup yields null, ??=
            // retries on the next access.
            get => _locationManager ??= (LocationManager?)Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService);
        }

        private string[] _providers
        {
            // GetProviders(false) lists providers whether enabled or not; a null manager or list
            // gives an empty array.
            get => _manager?.GetProviders(false)?.ToArray() ?? Array.Empty<string>();
        }

        /// <summary>
        /// Excluded when IsAvailable looks for a usable provider.
        /// </summary>
        private string[] _ignoredProviders = new[] { LocationManager.PassiveProvider, "local_database" };

        /// <summary>
        /// True when the device lists any provider at all, even a disabled one.
        /// </summary>
        public bool IsEnabled => _providers.Length > 0;

        /// <summary>
        /// True only when some provider outside the ignored list is currently enabled; a null
        /// manager counts as not enabled.
        /// </summary>
        public bool IsAvailable => _providers.Any(provider => !_ignoredProviders.Contains(provider) && (_manager?.IsProviderEnabled(provider)) == true);
        #endregion
    }
}
