using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Limit the speed of an function execution
    /// </summary>
    internal class Throttler
    {
        private readonly TimeSpan m_interval;
        private readonly bool m_isAllowedAtFirstTry;
        private readonly IStopwatch m_watch;
        private TimeSpan m_lastIsAllowedTime;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="interval">The duration before allowing again an execution</param>
        /// <param name="isAllowedAtFirstTry">Allow the execution even if it's the first time it runs</param>
        public Throttler(TimeSpan interval, bool isAllowedAtFirstTry = false) : this(new DefaultStopwatch(), interval, isAllowedAtFirstTry)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="watch">Mockable Stopwatch just for unit tests</param>
        /// <param name="interval">The duration before allowing again an execution</param>
        /// <param name="isAllowedAtFirstTry">Allow the execution even if it's the first time it runs</param>
        public Throttler(IStopwatch watch, TimeSpan interval, bool isAllowedAtFirstTry = false)
        {
            m_interval = interval;
            m_isAllowedAtFirstTry = isAllowedAtFirstTry;
            m_watch = watch;
        }

        /// <summary>
        /// Checks if the function can be executed
        /// </summary>
        /// <returns>True if the interval has pass since the last function execution</returns>
        public bool IsAllowed()
        {
            // Elapsed is read before the watch starts, so the first call sees zero, or the time
            // frozen by the last Reset.
            TimeSpan currentTime = m_watch.Elapsed;
            if (!m_watch.IsRunning)
            {
                m_watch.Start();
                // When the first try is allowed, the last time is moved back one full interval so
                // the check below passes at once; otherwise the first call is refused, and a later
                // call is only allowed once one interval has passed.
                m_lastIsAllowedTime = m_isAllowedAtFirstTry ? currentTime - m_interval : currentTime;
            }

            // An interval of zero or less allows every call.
            if (currentTime - m_lastIsAllowedTime < m_interval)
            {
                return false;
            }

            // The window restarts only on an allowed call, so calls that are refused never push
            // the next allowed time further out.
            m_lastIsAllowedTime = currentTime;
            return true;
        }

        /// <summary>
        /// Reset the throttler and remove time as used since last lookup
        /// </summary>
        public void Reset()
        {
            // Stop keeps the elapsed time, so on the next IsAllowed call the watch restarts and
            // the last time is set again from the current time; the zero written here is replaced
            // then.
            m_lastIsAllowedTime = TimeSpan.Zero;
            m_watch.Stop();
        }
    }

    /// <summary>
    /// This interface exist only to unit tests.
    /// </summary>
    internal interface IStopwatch
    {
        /// <summary>
        /// Indicated that it was started.
        /// </summary>
        /// <returns>Get if the stopwatch was started</returns>
        bool IsRunning { get; }

        /// <summary>
        /// For the asserting time for unit tests in the <see cref="Throttler"/> class.
        /// </summary>
        TimeSpan Elapsed { get; }

        /// <summary>
        /// Starting stopwatch.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops time for behavior while running in unit tests. Toggles the IsRunning value, and retains the elapsed time value.
        /// </summary>
        void Stop();
    }

    /// <summary>
    /// Thin wrapper around System.Diagnostics.Stopwatch so Throttler can be given a fake clock
    /// instead.
    /// </summary>
    internal class DefaultStopwatch : IStopwatch
    {
        private readonly System.Diagnostics.Stopwatch m_watch;

        public DefaultStopwatch()
        {
            m_watch = new System.Diagnostics.Stopwatch();
        }

        public TimeSpan Elapsed => m_watch.Elapsed;

        public bool IsRunning => m_watch.IsRunning;

        public void Start()
        {
            m_watch.Start();
        }

        public void Stop()
        {
            m_watch.Stop();
        }
    }
}
