/*
 * Collapses bursts of Trigger calls into one run of an action or task. Trigger restarts a quiet
 * timer on every call and arms a cap timer on the first call of a burst. Whichever timer fires
 * first calls OnTimerElapsed, which stops both timers, clears the burst count and runs the
 * captured delegate. One lock guards the count, the timers and the running flags, and a null
 * _timer marks the instance as disposed. Triggers that arrive during a run are only recorded, and
 * the run's end replays them as one new Trigger unless discardOnAction is set.
 */
namespace Lantedor.Mobile.Core.Helpers
{
    /// <summary>
    /// Runs an action once a burst of triggers is over: after <c>timeout</c> ms without a new
    /// trigger, or <c>maxTimeout</c> ms after the first trigger of the burst at the latest. Two runs
    /// never overlap; triggers received during a run start a new burst after it, unless
    /// <c>discardOnAction</c> is set.
    /// </summary>
    public class Debouncer : IDisposable
    {
        private readonly object _gate = new();
        private readonly SemaphoreSlim _runGate = new(1);
        private readonly bool _discardOnAction;
        private readonly int _timeout;
        private readonly int _maxTimeout;
        private Action _action;
        private Func<Task> _task;
        private Timer _timer;
        private Timer _maxTimer;
        private bool _running;
        private bool _triggeredWhileRunning;
        /// <summary>
        /// Counts the triggers of the current burst; zero means no run is pending, so a late timer
        /// callback returns.
        /// </summary>
        private int _triggerCount;

        public Debouncer(bool discardOnAction, Action action, int timeout, int maxTimeout)
            : this(discardOnAction, timeout, maxTimeout)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public Debouncer(bool discardOnAction, Func<Task> task, int timeout, int maxTimeout)
            : this(discardOnAction, timeout, maxTimeout)
        {
            _task = task ?? throw new ArgumentNullException(nameof(task));
        }

        private Debouncer(bool discardOnAction, int timeout, int maxTimeout)
        {
            _discardOnAction = discardOnAction;
            _timeout = timeout;
            _maxTimeout = maxTimeout;
            // The one-argument constructor leaves both timers stopped until Change arms them, and
            // both share one callback.
            _timer = new Timer(OnTimerElapsed);
            _maxTimer = new Timer(OnTimerElapsed);
        }

        /// <summary>
        /// Asks for a run at the end of the current burst.
        /// </summary>
        public void Trigger()
        {
            lock (_gate)
            {
                if (_timer == null)
                {
                    return;
                }

                if (_running)
                {
                    _triggeredWhileRunning = true;
                    return;
                }

                // With timeout 300 and maxTimeout 1000, triggers every 200 ms keep pushing the
                // quiet timer back, so the cap timer fires 1000 ms after the first trigger.
                if (_triggerCount++ == 0)
                {
                    _maxTimer.Change(_maxTimeout, Timeout.Infinite);
                }

                _timer.Change(_timeout, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Drops the triggers of the current burst, so no run follows them; a run already started
        /// finishes.
        /// </summary>
        public void Cancel()
        {
            lock (_gate)
            {
                // A timer callback already queued then finds a count of zero and returns without
                // running.
                _triggerCount = 0;
                _triggeredWhileRunning = false;
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
                _maxTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            lock (_gate)
            {
                _action = null;
                _task = null;
                _timer?.Dispose();
                _maxTimer?.Dispose();
                // Trigger and OnTimerElapsed treat a null _timer as the disposed mark; a run
                // already under way keeps its captured delegate.
                _timer = null;
                _maxTimer = null;
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This is async void, so the catch below keeps a failing delegate from escaping onto the
        /// timer thread.
        /// </summary>
        private async void OnTimerElapsed(object state)
        {
            Action action;
            Func<Task> task;
            lock (_gate)
            {
                if (_running || _triggerCount == 0 || _timer == null)
                {
                    return;
                }

                _running = true;
                _triggerCount = 0;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _maxTimer.Change(Timeout.Infinite, Timeout.Infinite);
                // The delegates are captured under the lock so that a concurrent Dispose cannot
                // null them between the check and the call.
                action = _action;
                task = _task;
            }

            await _runGate.WaitAsync();
            try
            {
                if (action != null)
                {
                    action();
                }
                else if (task != null)
                {
                    await task();
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Debug.WriteLine($"Debounced action failed: {exception}");
            }
            finally
            {
                _runGate.Release();
                bool triggerAgain;
                lock (_gate)
                {
                    _running = false;
                    // With discardOnAction set, triggers that arrived during the run are lost;
                    // otherwise they count as one new burst, which waits the full timeout again.
                    triggerAgain = _triggeredWhileRunning && !_discardOnAction;
                    _triggeredWhileRunning = false;
                }

                if (triggerAgain)
                {
                    // This call comes after the lock is released, because Trigger takes the lock
                    // itself.
                    Trigger();
                }
            }
        }
    }
}
