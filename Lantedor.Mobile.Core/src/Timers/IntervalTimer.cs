/*
 * Wraps a System.Threading.Timer that stays idle until Start and reports, at each callback, the
 * local time and the time measured since Start or the previous tick. One lock guards the running
 * flag, the interval, the stopwatch and the disposed flag, so Start, Stop, Interval changes,
 * Dispose and the callback see them together. The event itself is raised after the lock is
 * released.
 */
using System.Diagnostics;

namespace Lantedor.Mobile.Core.Timers
{
    /// <summary>
    /// <see cref="ITimer"/> over <see cref="System.Threading.Timer"/>.
    /// </summary>
    public sealed class IntervalTimer : ITimer
    {
        private readonly object _lock = new();
        private readonly System.Threading.Timer _timer;
        /// <summary>
        /// Restarted by Start and by each tick, so its Elapsed value is the time since Start for
        /// the first tick and since the previous tick after that.
        /// </summary>
        private readonly Stopwatch _sinceLastSignal = new();
        private TimeSpan _interval = TimeSpan.FromSeconds(1);
        private bool _disposed;

        /// <summary>
        /// Initializes a stopped timer ticking every second.
        /// </summary>
        public IntervalTimer()
        {
            // Created with only a callback, so it has infinite due time and period and does not
            // fire until Start calls Change.
            _timer = new System.Threading.Timer(OnTick);
        }

        /// <inheritdoc />
        public event EventHandler<TimerElapsedEventArgs> OnIntervalElapsed;

        /// <inheritdoc />
        public TimeSpan Interval
        {
            get => _interval;
            set
            {
                if (value <= TimeSpan.Zero)
                {
                    // Zero or negative intervals are rejected before the lock is taken, so the
                    // stored interval is always positive.
                    throw new ArgumentOutOfRangeException(nameof(value), "The interval must be positive.");
                }

                lock (_lock)
                {
                    _interval = value;
                    if (IsRunning)
                    {
                        // Change restarts the countdown without restarting the stopwatch: with a 1
                        // s interval changed to 3 s at 0.4 s after a tick, the next tick comes
                        // about 3.4 s after that tick and reports about 3.4 s.
                        _timer.Change(value, value);
                    }
                }
            }
        }

        /// <inheritdoc />
        public bool IsRunning { get; private set; }

        /// <inheritdoc />
        public void Start()
        {
            lock (_lock)
            {
                // A disposed timer cannot be restarted, while Stop after Dispose is accepted.
                ObjectDisposedException.ThrowIf(_disposed, this);
                IsRunning = true;
                _sinceLastSignal.Restart();
                _timer.Change(_interval, _interval);
            }
        }

        /// <inheritdoc />
        public void Stop()
        {
            lock (_lock)
            {
                IsRunning = false;
                _sinceLastSignal.Stop();
                // Change on a disposed System.Threading.Timer throws ObjectDisposedException, so
                // the call is skipped once disposed.
                if (!_disposed)
                {
                    _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                }
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                // Clearing IsRunning makes a callback already queued return at its check instead
                // of raising the event.
                IsRunning = false;
                _disposed = true;
                _timer.Dispose();
            }
        }

        private void OnTick(object state)
        {
            TimeSpan elapsed;
            lock (_lock)
            {
                // Ticks that arrive after Stop or Dispose cleared the flag are dropped.
                if (!IsRunning)
                {
                    return;
                }

                elapsed = _sinceLastSignal.Elapsed;
                _sinceLastSignal.Restart();
            }

            // Raised outside the lock, so Start, Stop or Interval calls from other threads are not
            // blocked while handlers run.
            OnIntervalElapsed?.Invoke(this, new TimerElapsedEventArgs(DateTime.Now, elapsed));
        }
    }
}
