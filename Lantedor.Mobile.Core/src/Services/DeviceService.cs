namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IDeviceService"/> over the <see cref="IThreadService"/>.
    /// </summary>
    public sealed class DeviceService : IDeviceService
    {
        private readonly IThreadService _threadService;

        /// <summary>
        /// Initializes the service.
        /// </summary>
        public DeviceService(IThreadService threadService)
        {
            _threadService = threadService;
        }

        /// <inheritdoc />
        public void BeginInvokeOnMainThread(Action action) => _threadService.QueueOnMainThread(action);

        /// <inheritdoc />
        public Task<T> BeginInvokeOnMainThreadAsync<T>(Func<Task<T>> function) => _threadService.InvokeOnMainThreadAsync(function);
    }
}
