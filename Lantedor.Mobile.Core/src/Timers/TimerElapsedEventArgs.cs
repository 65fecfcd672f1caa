namespace Lantedor.Mobile.Core.Timers
{
    /// <summary>
    /// A tick of an <see cref="ITimer"/>.
    /// </summary>
    public class TimerElapsedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the arguments.
        /// </summary>
        public TimerElapsedEventArgs(DateTime signalTime, TimeSpan intervalSinceLastSignal)
        {
            SignalTime = signalTime;
            IntervalSinceLastSignal = intervalSinceLastSignal;
        }

        /// <summary>
        /// Gets when the tick happened.
        /// </summary>
        public DateTime SignalTime { get; }

        /// <summary>
        /// Gets the time measured since the previous tick (or since the start for the first one).
        /// </summary>
        public TimeSpan IntervalSinceLastSignal { get; }
    }
}
