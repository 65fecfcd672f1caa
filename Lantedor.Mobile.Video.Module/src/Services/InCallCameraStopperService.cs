using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Services
{
    /// <summary>
    /// The default service to stop the camera if a Sipelia call is initiated
    /// </summary>
    internal sealed class InCallCameraStopperService : IDisposable, IInCallCameraStopperService
    {
		private bool _isDisposed;
		private readonly ICameraService _cameraService;
		private readonly ILogger<InCallCameraStopperService> _logger;
        private readonly ICurrentCallStateService _currentCallStateService;
        private readonly IToastMessageService _toastMessageService;

        /// <summary>
        /// Initializes a new instance of the <see cref="InCallCameraStopperService"/> class.
        /// </summary>
        /// <param name="cameraService">The camera service</param>
        /// <param name="logger">The logger</param>
        /// <param name="toastMessageService">The toast message service</param>
        /// <param name="currentCallStateService">The current call state service</param>
        public InCallCameraStopperService(ICameraService cameraService, ILogger<InCallCameraStopperService> logger, IToastMessageService toastMessageService, ICurrentCallStateService currentCallStateService)
        {
            _cameraService = cameraService;
            _currentCallStateService = currentCallStateService;
            _toastMessageService = toastMessageService;
            _logger = logger;

            // Subscribing before the initial check means a state change during construction is not
            // missed; the subscription is removed in Dispose.
            _currentCallStateService.AppCallStateChanged += OnAppCallStateChanged;
            
            // Manually update to our current state initially
            OnAppCallStateChanged(this, new AppCallStateChangedEventArgs(_currentCallStateService.AppCallState, _currentCallStateService.IsUsingVideo));
        }

        private void OnAppCallStateChanged(object sender, AppCallStateChangedEventArgs args)
        {
            // Recording stops only when all three hold: recording is active, the app is on a call,
            // and that call uses video; audio-only calls leave it running.
            if (_cameraService.IsRecording && args.AppCallState == AppCallState.OnCall && args.IsUsingVideo)
            {
                _cameraService.StopRecording();
                _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_EVENT_CAMERA_CALLSTOPRECORDING"));
                _logger.LogInformation("Camera recording was stopped due to Sipelia call initiated");
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // The flag keeps a second Dispose from unsubscribing twice.
            if (!_isDisposed)
            {
                _isDisposed = true;
                _currentCallStateService.AppCallStateChanged -= OnAppCallStateChanged;
            }

            GC.SuppressFinalize(this);
        }
    }
}
