using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IMemoryLeakMonitor"/> that forces a full collection after a delay and logs a
    /// warning for each target that survived it.
    /// </summary>
    public sealed class MemoryLeakMonitor : IMemoryLeakMonitor
    {
        private static readonly TimeSpan DelayBeforeCollection = TimeSpan.FromSeconds(2);

        private readonly ILogger<MemoryLeakMonitor> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryLeakMonitor"/> class.
        /// </summary>
        public MemoryLeakMonitor(ILogger<MemoryLeakMonitor> logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public async Task MonitorAsync(IEnumerable<MemoryTarget> targets)
        {
            var watched = targets.ToList();
            if (watched.Count == 0)
            {
                return;
            }

            // The delay lets the releasing code finish before the collection.
            await Task.Delay(DelayBeforeCollection).ConfigureAwait(false);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            foreach (var target in watched.Where(target => target.IsAlive))
            {
                _logger.LogWarning("Possible memory leak: {Target} is still alive after collection", target.Name);
            }
        }
    }
}
