namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Watches objects that should be released, and reports those still in memory after collection.
    /// </summary>
    public interface IMemoryLeakMonitor
    {
        /// <summary>
        /// Collects garbage after a delay and reports each of <paramref name="targets"/> still alive.
        /// </summary>
        Task MonitorAsync(IEnumerable<MemoryTarget> targets);
    }
}
