/*
 * Forwards compass headings to HeadingChanged listeners and runs the sensor only while at least
 * one listener exists. The event accessors count listeners under a lock and call Start after the
 * first add and Stop after the last removal, both outside the lock. Start reports failure through
 * NotSupportedExceptionHandler and the log instead of throwing to the subscriber.
 */
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="ICompassService"/> over MAUI's compass: started when the first heading listener
    /// is added and stopped when the last one is removed.
    /// </summary>
    public sealed class CompassService : ICompassService
    {
        private readonly ICompass _compass;
        private readonly ILogger<CompassService> _logger;
        private readonly object _lock = new();
        /// <summary>
        /// Null means no listeners; this null check is what decides start and stop.
        /// </summary>
        private EventHandler<double> _headingChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompassService"/> class over the device's compass.
        /// </summary>
        public CompassService(ILogger<CompassService> logger) : this(Compass.Default, logger)
        {
        }

        internal CompassService(ICompass compass, ILogger<CompassService> logger)
        {
            _compass = compass;
            _logger = logger;
        }

        /// <inheritdoc />
        public event EventHandler<double> HeadingChanged
        {
            add
            {
                bool start;
                lock (_lock)
                {
                    // Only the add that finds no listeners starts the sensor.
                    start = _headingChanged is null;
                    _headingChanged += value;
                }

                if (start)
                {
                    Start();
                }
            }
            remove
            {
                bool stop;
                lock (_lock)
                {
                    _headingChanged -= value;
                    // Removing an unknown handler while empty also leaves null, so Stop runs,
                    // which only unsubscribes and stops when monitoring.
                    stop = _headingChanged is null;
                }

                if (stop)
                {
                    Stop();
                }
            }
        }

        /// <inheritdoc />
        public event EventHandler<NotSupportedException> NotSupportedExceptionHandler;

        private void Start()
        {
            try
            {
                if (!_compass.IsSupported)
                {
                    throw new FeatureNotSupportedException("The device has no compass.");
                }

                // Attached before starting so the first reading reaches the listeners.
                _compass.ReadingChanged += OnReadingChanged;
                // Compass.Default is shared, so it may already be running.
                if (!_compass.IsMonitoring)
                {
                    // UI speed with the low-pass filter gives smoothed headings.
                    _compass.Start(SensorSpeed.UI, applyLowPassFilter: true);
                }
            }
            catch (Exception exception)
            {
                // Platforms without a compass throw either a not-supported or a not-implemented error.
                _compass.ReadingChanged -= OnReadingChanged;
                _logger.LogWarning(exception, "The compass could not be started");
                // A FeatureNotSupportedException is a NotSupportedException and passes as is; any
                // other error is wrapped and keeps its message.
                NotSupportedExceptionHandler?.Invoke(this, exception as NotSupportedException ?? new NotSupportedException(exception.Message, exception));
            }
        }

        private void Stop()
        {
            try
            {
                // Unsubscribing first stops forwarding even if stopping the sensor throws.
                _compass.ReadingChanged -= OnReadingChanged;
                if (_compass.IsMonitoring)
                {
                    _compass.Stop();
                }
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "The compass could not be stopped");
            }
        }

        private void OnReadingChanged(object sender, CompassChangedEventArgs e)
        {
            // Passes only the heading from magnetic north.
            _headingChanged?.Invoke(this, e.Reading.HeadingMagneticNorth);
        }
    }
}
