namespace Lantedor.Mobile.Core.Timers
{
    /// <summary>
    /// <see cref="ITimeProvider"/> reading the system clock.
    /// </summary>
    public sealed class SystemTimeProvider : ITimeProvider
    {
        /// <inheritdoc />
        public DateTime Now => DateTime.Now;
    }
}
