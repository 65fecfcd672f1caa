/*
 * Tracks how long a camera has been recording and can stop the recording after a limit. Camera
 * state changes start and stop a one-second timer. Each tick adds the real interval since the last
 * signal to RecordingTimeElapsed, whose setter raises RecordingTimeElapsedChanged. A
 * MaxRecordingTime of zero means there is no limit.
 */
using System;
using Lantedor.Mobile.Core.Timers;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Services
{
    internal sealed class CameraRecordingTimerService : IDisposable, ICameraRecordingTimerService
    {
        #region private members

        bool _isDisposed;

        readonly ITimer _recordingTimer;
        readonly ICameraService _cameraService;
        ILogger<CameraRecordingTimerService> _logger;

        #endregion

        public static readonly TimeSpan TimerDelay = TimeSpan.FromSeconds(1);

        public static readonly TimeSpan InfiniteRecordingTime = TimeSpan.FromMinutes(0);

        public event EventHandler<TimeSpan> RecordingTimeElapsedChanged;

        /// <summary>
        /// Defaults to InfiniteRecordingTime, so recording is never stopped automatically until a
        /// caller sets a positive limit.
        /// </summary>
        public TimeSpan MaxRecordingTime { get; set; } = InfiniteRecordingTime;

        public CameraRecordingTimerService(ICameraService cameraService, ILogger<CameraRecordingTimerService> logger, ITimer timer)
        {
            _cameraService = cameraService;
            _cameraService.StateChanged += OnCameraServiceStateChanged;

            _logger = logger;
            _recordingTimer = timer;
            _recordingTimer.Interval = TimerDelay;
            _recordingTimer.OnIntervalElapsed += OnRecordingTimerElapsed;

            // Syncs with the current state, so a camera that is already recording when this
            // service is created starts being timed at once.
            CheckTimerOnCameraStateChange(_cameraService.State);
        }

        public void Dispose()
        {
            // The guard makes repeated Dispose calls skip the cleanup.
            if (!_isDisposed)
            {
                _isDisposed = true;

                // The timer is stopped before the event list is cleared, so current subscribers
                // still see the elapsed value reset to zero.
                StopTimer();
                
                _cameraService.StateChanged -= OnCameraServiceStateChanged;
                
                _recordingTimer.OnIntervalElapsed -= OnRecordingTimerElapsed;
                _recordingTimer.Dispose();

                RecordingTimeElapsedChanged = null;
            }
            GC.SuppressFinalize(this);
        }

        #region Event handler

        private void OnRecordingTimerElapsed(object sender, Core.Timers.TimerElapsedEventArgs eventArgs)
        {
            // Ignores a tick that arrives after the timer has been stopped.
            if (!_recordingTimer.IsRunning)
                return;
            RecordingTimeElapsed += eventArgs.IntervalSinceLastSignal;

            if (MaxRecordingTime.Equals(InfiniteRecordingTime))
            {
                return;
            }

            try
            {
                // Example: with a 30-second limit and one-second ticks, the thirtieth tick brings
                // the total to 30 s. The timer then stops, the count resets to zero and
                // StopRecording is called; a failure there is only logged.
                if (RecordingTimeElapsed >= MaxRecordingTime)
                {
                    StopTimer();
                    _cameraService.StopRecording();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while trying to stop camera recording");
            }
        }

        private void OnCameraServiceStateChanged(object sender, CameraStateEventArgs e)
        {
            CheckTimerOnCameraStateChange(e.NewState);
        }

        #endregion
       
        #region Timer control

        private void CheckTimerOnCameraStateChange(CameraState newState)
        {
            if (newState == CameraState.Recording)
            {
                StartTimer();
            }
            else
            {
                StopTimer();
            }
        }

        private void StartTimer()
        {
            // The count resets only on the transition to running, so repeated Recording states do
            // not restart the timing.
            if (!_recordingTimer.IsRunning)
            {
                RecordingTimeElapsed = TimeSpan.Zero;
                _recordingTimer.Start();
            }
        }

        private void StopTimer()
        {
            if (_recordingTimer.IsRunning)
            {
                RecordingTimeElapsed = TimeSpan.Zero;
                _recordingTimer.Stop();
            }
        }

        #endregion

        #region Timer values

        private TimeSpan _recordingTimeElapsed = TimeSpan.Zero;

        public TimeSpan RecordingTimeElapsed
        {
            get => _recordingTimeElapsed;
            private set
            {
                // Raises the change event only when the value actually changes.
                if (_recordingTimeElapsed != value)
                {
                    _recordingTimeElapsed = value;
                    RecordingTimeElapsedChanged?.Invoke(this, _recordingTimeElapsed);
                }
            }
        }

        #endregion
    }
}
