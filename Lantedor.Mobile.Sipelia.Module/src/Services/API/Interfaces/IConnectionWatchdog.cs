using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces
{
    /// <summary>
    /// Ensures that a task is running. If the task faults for any reason the watchdog restarts the task using a new cancellation token source.
    /// </summary>
    public interface IConnectionWatchdog : IDisposable
    {
        /// <summary>
        /// Returns a flag instead of throwing, so callers can tell whether watching actually began.
        /// </summary>
        bool Start();

        /// <summary>
        /// Restarting hands the task a fresh cancellation token source, as the summary above
        /// describes.
        /// </summary>
        Task<bool> RestartAsync();

        Task StopAsync();
    }
}
