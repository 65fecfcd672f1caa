/*
 * Puts the device's geolocation provider behind one service that many listeners share. Adding or
 * removing a listener stops the provider and starts it again with settings merged from all current
 * listeners. The provider's position events go to each listener, and its errors are raised again
 * as PositionError. Reads of a position and both provider events also check whether location
 * services were switched on or off since the last check, and raise GeolocationEnabledChanged on a
 * change.
 */
using Lantedor.Mobile.Geolocation;
using GeolocationError = Lantedor.Mobile.Geolocation.GeolocationError;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Geolocation
{
    /// <summary>
    /// <see cref="IGeolocationService"/> over the device's <see cref="IDeviceGeolocationProvider"/>
    /// (registered by the platform head). The provider listens while at least one listener is
    /// added, as often as the most demanding listener wants.
    /// </summary>
    public sealed class GeolocationService : IGeolocationService
    {
        private const double MinimumDistanceInMeters = 0;
        private static readonly TimeSpan PositionTimeout = TimeSpan.FromSeconds(10);

        private readonly IDeviceGeolocationProvider _provider;
        private readonly ILogger<GeolocationService> _logger;
        private readonly List<IGeolocationListener> _listeners = new();
        private readonly object _lock = new();
        private bool _lastKnownEnabled;

        /// <summary>
        /// Initializes the service over the device's provider.
        /// </summary>
        public GeolocationService(IDeviceGeolocationProvider provider, ILogger<GeolocationService> logger)
        {
            _provider = provider;
            _logger = logger;
            // Starting from the provider's state means the first check raises an event only for a
            // real change.
            _lastKnownEnabled = provider.IsEnabled;
            _provider.OnPositionChanged += OnProviderPositionChanged;
            _provider.OnPositionError += OnProviderPositionError;
        }

        /// <inheritdoc />
        public event EventHandler<bool> GeolocationEnabledChanged;

        /// <inheritdoc />
        public event EventHandler<GeolocationError> PositionError;

        /// <inheritdoc />
        public bool IsAvailable => _provider.IsAvailable;

        /// <inheritdoc />
        public bool IsEnabled => _provider.IsEnabled;

        /// <inheritdoc />
        public async Task<DeviceGeolocation?> GetPositionAsync()
        {
            try
            {
                // A fix not had within PositionTimeout gives null, and the last known location is
                // used in its place.
                return await _provider.GetPositionAsync(PositionTimeout).ConfigureAwait(false)
                       ?? await _provider.GetLastKnownLocationAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "The device position could not be read");
                return null;
            }
            finally
            {
                // Runs on success and on failure, so a position read that fails because location
                // was switched off still reports the change.
                CheckEnabledChanged();
            }
        }

        /// <inheritdoc />
        public void AddListener(IGeolocationListener listener)
        {
            lock (_lock)
            {
                // Null and duplicate listeners are ignored, so the provider does not restart for
                // them.
                if (listener is null || _listeners.Contains(listener))
                {
                    return;
                }

                _listeners.Add(listener);
            }

            // The restart is not awaited: this method returns before the provider restarts, and
            // failures of the restart are logged inside it.
            RestartListeningAsync().ConfigureAwait(false);
        }

        /// <inheritdoc />
        public void RemoveListener(IGeolocationListener listener)
        {
            lock (_lock)
            {
                // A listener that was never added gives false here, and the provider keeps
                // listening as it was.
                if (!_listeners.Remove(listener))
                {
                    return;
                }
            }

            RestartListeningAsync().ConfigureAwait(false);
        }

        private async Task RestartListeningAsync()
        {
            List<IGeolocationListener> listeners;
            lock (_lock)
            {
                // The list is copied under the lock so the provider calls below run outside it.
                listeners = _listeners.ToList();
            }

            try
            {
                if (_provider.IsListening)
                {
                    await _provider.StopListeningAsync().ConfigureAwait(false);
                }

                // With no listener left, the provider is only stopped.
                if (listeners.Count > 0)
                {
                    // The most frequent wish wins, and negative values count as 0: listeners
                    // wanting 5000 and 1000 ms give 1000 ms.
                    var minimumTime = TimeSpan.FromMilliseconds(listeners.Min(listener => Math.Max(0, listener.MinimumTimeBeforeUpdateInMS)));
                    // Heading is asked for when any one listener needs it.
                    await _provider.StartListeningAsync(minimumTime, MinimumDistanceInMeters, listeners.Any(listener => listener.NeedHeading)).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Listening to the device position could not be changed");
            }
        }

        private void OnProviderPositionChanged(object sender, GeolocationChangedEventArgs e)
        {
            CheckEnabledChanged();
            List<IGeolocationListener> listeners;
            lock (_lock)
            {
                // The copy lets listeners be added or removed while positions are handed out.
                listeners = _listeners.ToList();
            }

            foreach (var listener in listeners)
            {
                // Each listener has its own try, so one that throws does not keep the position
                // from the others.
                try
                {
                    listener.OnPositionUpdated?.Invoke(e.Location);
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "A geolocation listener failed on a new position");
                }
            }
        }

        private void OnProviderPositionError(object sender, GeolocationErrorEventArgs e)
        {
            CheckEnabledChanged();
            PositionError?.Invoke(this, e.Error);
        }

        private void CheckEnabledChanged()
        {
            var enabled = _provider.IsEnabled;
            // The event fires only when the state differs from the last one seen: on → off fires
            // once, and later checks while still off do not fire.
            if (enabled == _lastKnownEnabled)
            {
                return;
            }

            _lastKnownEnabled = enabled;
            GeolocationEnabledChanged?.Invoke(this, enabled);
        }
    }
}
