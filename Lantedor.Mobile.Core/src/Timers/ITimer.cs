namespace Lantedor.Mobile.Core.Timers
{
    /// <summary>
    /// Ticks every <see cref="Interval"/> while started. Each user gets its own timer.
    /// </summary>
    public interface ITimer : IDisposable
    {
        /// <summary>
        /// Raised at each tick, on a thread-pool thread.
        /// </summary>
        event EventHandler<TimerElapsedEventArgs> OnIntervalElapsed;

        /// <summary>
        /// Gets or sets the time between ticks; a change applies from the next tick.
        /// </summary>
        TimeSpan Interval { get; set; }

        /// <summary>
        /// Gets whether the timer is started.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Starts ticking; the first tick comes one interval later.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops ticking.
        /// </summary>
        void Stop();
    }
}
