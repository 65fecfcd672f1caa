/*
 * Captures JPEG frames from an Android camera through Camera2, re-encodes them and streams them to
 * the live stream service while recording is active. The constructor gets the system services,
 * starts a background HandlerThread and subscribes to settings, connectivity and app lifecycle
 * events. Initialize(client) binds the image listener; until it runs, arriving frames are
 * discarded. StartCameraCaptureAsync runs InitializeCamera and opens the device;
 * StateCallback.OnOpened then builds a repeating request aimed at the ImageReader surface.
 * OnJpegImageAvailableListener throttles frames to FrameRate, rotates them and hands them to
 * Enqueue, which fills a small queue that a sender thread started by StartRecordingAsync drains.
 * Static fields and a one-permit semaphore are shared with the nested callbacks:
 * StartCameraCaptureAsync takes the permit, and the device callbacks release it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Services;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Video;
using Lantedor.Mobile.Video.PersistentSettings;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Java.Nio;
using Microsoft.Extensions.Logging;
using IDisposable = System.IDisposable;
using Timer = System.Timers.Timer;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    /// <summary>
    /// Bindable's SetProperty raises change notifications for CurrentFrame. The device, session,
    /// request builder, handler, reader, camera id and semaphore are static, so every instance
    /// shares one camera pipeline.
    /// </summary>
    public sealed class CameraService : Bindable, ICameraService, IVideoSource, IDisposable
    {
        /// <summary>
        /// These constants hold the Camera2 enum values as ints, because characteristics and
        /// requests return boxed integers that are cast to int before being compared.
        /// </summary>
        private const int CONTROL_MODE_AUTO = (int) ControlMode.Auto;
        private const int FLASH_MODE_OFF = (int) FlashMode.Off;
        private const int FLASH_MODE_TORCH = (int) FlashMode.Torch;
        private const int LENS_FACING_FRONT = (int) LensFacing.Front;
        private const int LENS_FACING_BACK = (int) LensFacing.Back;
        private const string WakeLockTag = "CameraServiceLock";

        /// <summary>
        /// Enqueue drops the oldest frame only when Count is already above this value, so the queue
        /// can hold six frames. For example, at 5 nothing is dropped and the count becomes 6; at 6
        /// one is dropped and one is added, so it stays at 6.
        /// </summary>
        private const int MaxQueueSize = 5;

        /// <summary>
        /// Maps the display rotation index (0 to 3) to degrees, so that ApplyJpegOrientation can
        /// look up the current rotation by index.
        /// </summary>
        static CameraService()
        {
            SensorOrientations.Append(0, 0);
            SensorOrientations.Append(1, 90);
            SensorOrientations.Append(2, 180);
            SensorOrientations.Append(3, 270);
        }

        /// <summary>
        /// The setter also recomputes the minimum gap between accepted frames. For example, 10 fps
        /// gives 100 ms and 15 fps gives about 66.7 ms. The value must be positive: a value of 0
        /// makes the interval infinite, and TimeSpan.FromMilliseconds rejects that.
        /// </summary>
        internal static int FrameRate
        {
            get =>_frameRate;
            private set
            {
                _frameRate = value;
                _timeBetweenImageGrab = TimeSpan.FromMilliseconds(1000f / FrameRate);
            }
        }

        #region ICameraSerive Interface

        /// <summary>
        /// Holds the last JPEG bytes produced by Enqueue. StopCameraCapture resets it to null.
        /// </summary>
        public byte[] CurrentFrame
        {
            get => _currentFrame;
            private set => SetProperty(ref _currentFrame, value);
        }

        public bool IsFlashlightOn { get; private set; }
        public bool IsRecording { get; private set; }
        public CameraState State { get; private set; }

        /// <summary>
        /// OnResume and OnClientConnected read this flag to decide whether to restart capture.
        /// </summary>
        public bool ResumeCaptureOnWake { get; set; }

        /// <summary>
        /// OnSleep stops capture only when this flag is true and State is not already Idle.
        /// </summary>
        public bool SuspendCaptureOnSleep { get; set; } = true;

        public IEnumerable<Resolution> SupportedResolutions { get; private set; }

        public VideoStats VideoStats { get; }

        /// <summary>
        /// Asks the camera manager on every call and returns true as soon as a camera reports a
        /// front-facing lens. It returns false if the constructor failed to get the manager.
        /// </summary>
        public bool SupportsSwitchCameras 
        {
            get
            {
                if (_cameraManager != null)
                {
                    foreach (var cameraId in _cameraManager.GetCameraIdList())
                    {
                        var cameraCharateristics = _cameraManager.GetCameraCharacteristics(cameraId);
                        var lensFacingCharacteristic = (int) cameraCharateristics?.Get(CameraCharacteristics.LensFacing);

                        if (lensFacingCharacteristic == LENS_FACING_FRONT)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        #endregion

        public event EventHandler FlashlightChanged;
        public event EventHandler<FrameEventArgs> FrameReceived;
        public event EventHandler<CameraStateEventArgs> StateChanged;
        public event EventHandler<CameraInitializedEventArgs> CameraInitialized;
        public event EventHandler<ReceiveSegmentH264Args> H264SegmentReceived;
        public event EventHandler<ReceiveRawH264Args> RawH264Received;

        /// <summary>
        /// The logger and services are assigned before the try, so a failure during setup can still
        /// be logged. Any exception inside the try is logged and swallowed, which leaves the fields
        /// after the failing step null.
        /// </summary>
        public CameraService(
            IConnectivityService connectivityService,
            IVideoPersistentSettings videoPersistentSettings,
            IGeneralPersistentSettings generalPersistentSettings,
            ILogger<CameraService> logger,
            IThreadService threadService,
            AppLifeCycleEvent appLifeCycleEvent,
            ILiveStreamService liveStreamService)
        {
            _logger = logger;
            _threadService = threadService;
            _liveStreamService = liveStreamService;

            try
            {
                var context = global::Android.App.Application.Context;
                _connectivityService = connectivityService;
                _videoPersistentSettings = videoPersistentSettings;
                _generalPersistentSettings = generalPersistentSettings;
                // Assigning through the property also sets the throttle interval that the image
                // listener uses.
                FrameRate = _videoPersistentSettings.LiveStreamFrameRate;

                _cameraManager = (CameraManager)context.GetSystemService(Context.CameraService);
                _powerManager = (PowerManager)context.GetSystemService(Context.PowerService);
                _windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();


                VideoStats = new VideoStats();

                // The bit-rate timer fires once per second. Its handler turns the megabits that
                // Enqueue accumulated into VideoStats.BitRate.
                _bitRateTimer.Start();
                _bitRateTimer.Elapsed += OnBitRateTimerElapsed;

                // Must run before the torch callback is registered, because that registration
                // passes _backgroundHandler, which this call creates.
                StartBackgroundThread();

                _preCaptureCallback = new PreCameraCaptureCallback(this);
                _stateCallback = new StateCallback(this, _logger, _threadService);
                _torchCallback = new TorchCallback(this);
                _cameraManager.RegisterTorchCallback(_torchCallback, _backgroundHandler);

                // A resolution change restarts capture, a frame-rate change only retunes the
                // throttle, and a cellular-data change may stop recording.
                _videoPersistentSettings.PropertyChanged += OnVideoSettingsUpdatedAsync;
                _generalPersistentSettings.PropertyChanged += OnGeneralSettingsPropertyChanged;
                _connectivityService.ConnectivityModified += OnConnectivityModified;
                
                appLifeCycleEvent.Subscribe(OnAppLifeCycleEvent);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unable to retrieve Android's camera manager");
            }
        }

        /// <summary>
        /// Returns without doing anything once the camera is ready. Otherwise it binds the JPEG
        /// listener to this service and logger; before that, OnImageAvailable returns immediately.
        /// After that, client connection changes start or stop capture.
        /// </summary>
        public void Initialize(IWorkspaceSecurityCenterClient client)
        {
            if (_isCameraReady)
            {
                return;
            }

            _client = client;
            _onJpegImageAvailableListener.Initialize(this, _logger);

            _client.Connected += OnClientConnected;
            _client.Disconnected += OnClientDisconnected;
        }

        /// <summary>
        /// The requested state is the inverse of the current one. Nothing changes unless a camera
        /// id, a session, the characteristics and a request builder all exist and the camera
        /// reports a flash unit. The returned task is always already completed.
        /// </summary>
        public Task ToggleFlashlightAsync()
        {
            var state = !IsFlashlightOn;

            if (_cameraId != null)
            {
                try
                {
                    if (_captureSession != null && _cameraCharacteristics != null && _previewRequestBuilder != null && _supportsFlashlight)
                    {
                        if (state)
                        {
                            _previewRequestBuilder?.Set(CaptureRequest.FlashMode, FLASH_MODE_TORCH);
                        }
                        else
                        {
                            _previewRequestBuilder?.Set(CaptureRequest.FlashMode, FLASH_MODE_OFF);
                        }

                        // Replacing the repeating request applies the new flash mode to all later
                        // frames. IsFlashlightOn is updated only after the camera accepts the
                        // request.
                        _captureSession.SetRepeatingRequest(_previewRequestBuilder.Build(), _preCaptureCallback, _backgroundHandler);
                        SetFlashlightState(state);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error occured while setting the torch mode.");
                }
            }

            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Runs synchronously and returns a completed task. It returns false while recording,
        /// although the stats timer is started before that check.
        /// </summary>
        public Task<bool> StartCameraCaptureAsync()
        {
            var returnValue = false;

            if (!_isCameraReady)
            {
                // If no matching camera is found, _cameraId stays unset, and OpenCamera below
                // fails into one of the catch blocks.
                InitializeCamera();
            }

            _onJpegImageAvailableListener.VideoStatsTimer.Start();

            if (IsRecording)
            {
                return Task.FromResult(false);
            }

            // acquiredLock means ownership of the permit has passed to StateCallback. The open is
            // asynchronous, so the permit stays held until OnOpened, OnDisconnected or OnError
            // releases it.
            var acquiredLock = false;
            var permitTaken = false;

            try
            {
                // Waits up to 2500 ms. A timeout throws, the general catch logs it, and the method
                // returns false.
                if (!_mutexCameraLock.TryAcquire(2500, Java.Util.Concurrent.TimeUnit.Milliseconds))
                {
                    throw new Java.Lang.RuntimeException("Time out waiting to lock camera opening.");
                }

                permitTaken = true;

                string cameraId;
                Handler handler;

                // The id and handler are read under the state lock because the callbacks and
                // StopBackgroundThread change them under the same lock.
                lock (_lockCameraState)
                {
                    cameraId = _cameraId;
                    handler = _backgroundHandler;
                }

                // Returns before the device is open; the outcome arrives later on StateCallback,
                // on the handler thread.
                _cameraManager.OpenCamera(cameraId, _stateCallback, handler);
                acquiredLock = true;
                // State becomes Ready as soon as the open is requested, before OnOpened confirms
                // it.
                SetCameraState(CameraState.Ready);
                returnValue = true;
            }
            catch (CameraAccessException e)
            {
                _logger.LogError(e, "Cannot access camera #{cameraId}", _cameraId);
            }
            catch (Java.Lang.InterruptedException e)
            {
                _logger.LogError(e, "Interrupted while trying to lock camera #{cameraId}", _cameraId);
            }
            catch (Java.Lang.SecurityException e)
            {
                _logger.LogError(e, "The application doesn't have the camera permission");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occured while opening camera #{cameraId}", _cameraId);
            }
            finally
            {
                // The permit is released here only when it was taken but OpenCamera did not return
                // normally. For example, when OpenCamera throws a SecurityException, the permit is
                // released here instead of by a callback.
                if (permitTaken && !acquiredLock)
                {
                    _mutexCameraLock.Release();
                }
            }

            return Task.FromResult(returnValue);
        }

        /// <summary>
        /// Signals _mutexRecording before registering, so the sender thread started on success does
        /// not block in WaitOne. State moves to Activation during registration. It then becomes
        /// Activated on success, or Idle on failure, and the failed response is returned as it is.
        /// </summary>
        public async Task<CameraActivationResponse> StartRecordingAsync()
        {
            // This placeholder is always replaced by the awaited registration result.
            var response = CameraActivationResponse.FromError("Unknown");

            IsRecording = false;
            _mutexRecording.Set();

            _cameraGuid = Guid.Empty;
            SetCameraState(CameraState.Activation);
            response = await _liveStreamService.RegisterCameraFeedAsync();

            if (response.Success)
            {
                _cameraGuid = response.UnitId;
                StartSendingCapturedImages();
                IsRecording = true;
            }
            else
            {
                SetCameraState(CameraState.Idle);
            }

            // _cameraGuid is set only in the success branch. An empty UnitId therefore skips the
            // wake lock and the Activated state.
            if (_cameraGuid != Guid.Empty)
            {
                response = CameraActivationResponse.FromSuccess(_cameraGuid);

                // A Full wake lock keeps the device awake while streaming. It is acquired only
                // once and held until StopRecording releases it.
                if (_wakeLock == null)
                {
                    try
                    {
                        _wakeLock = _powerManager?.NewWakeLock(
                            WakeLockFlags.Full,
                            WakeLockTag);
                        if (_wakeLock != null)
                        {
                            _wakeLock.Acquire();
                        }
                        else
                        {
                            _logger.LogError("Unable to acquire a wake lock for the device");
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error occured while acquiring a wake lock for the device");
                    }
                }

                SetCameraState(CameraState.Activated);
            }

            return response;
        }

        /// <summary>
        /// Each call creates a new token source and a background thread. The thread runs until that
        /// token is cancelled or the service is disposed.
        /// </summary>
        private void StartSendingCapturedImages()
        {
            _threadCancellationTokenSource = new CancellationTokenSource();
            var threadCancellationToken = _threadCancellationTokenSource.Token;
            var thread = new Thread(() => OnThreadSend(threadCancellationToken)) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// The sender thread keeps its own copy of the token, so it still sees the cancellation
        /// after the source is disposed and set to null.
        /// </summary>
        private void StopSendingCapturedImages()
        {
            if (_threadCancellationTokenSource != null)
            {
                _threadCancellationTokenSource.Cancel();
                _threadCancellationTokenSource.Dispose();
                _threadCancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Closes the camera device and resets the ready flag, so the next start runs
        /// InitializeCamera again. It waits for the camera semaphore with no timeout, so it blocks
        /// while an open is still waiting for its callback. Once taken, the permit is released in
        /// finally even when an exception is thrown.
        /// </summary>
        public void StopCameraCapture()
        {
            var permitTaken = false;

            try
            {
                _mutexCameraLock.Acquire();
                permitTaken = true;

                // Stopping the stats timer freezes the VideoStats frame rate and processing time
                // at their last values.
                _onJpegImageAvailableListener.VideoStatsTimer.Stop();
                CurrentFrame = null;

                _isCameraReady = false;
                // StopRecording sets State to Ready, and the code below then sets it to Idle, so
                // StateChanged may fire twice.
                StopRecording();

                // The device exists only after OnOpened. If the open was never confirmed, this
                // block is skipped.
                if (_cameraDevice != null)
                {
                    _cameraDevice.Close();
                    _cameraDevice.Dispose();
                    _cameraDevice = null;
                }

                SetCameraState(CameraState.Idle);
                // Without a camera id, ToggleFlashlightAsync does nothing and TorchCallback
                // ignores events until InitializeCamera selects a camera again.
                _cameraId = null;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occured while stopping the camera device.");
            }
            finally
            {
                if (permitTaken)
                {
                    _mutexCameraLock.Release();
                }
            }
        }

        /// <summary>
        /// The order matters. Resetting the event first parks the sender thread, and clearing the
        /// queue prevents stale frames from being sent when recording resumes. Every call
        /// unregisters the feed, even when nothing was recording.
        /// </summary>
        public void StopRecording()
        {
            _mutexRecording.Reset();
            IsRecording = false;

            lock (_framesQueue)
            {
                _framesQueue.Clear();
            }

            if (_wakeLock != null)
            {
                try
                {
                    _wakeLock.Release();
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, "Error occurred while releasing the wake lock of the device");
                }

                _wakeLock = null;
            }

            // StopRecording is also called from StopCameraCapture, Dispose and
            // UpdateRecordingAvailability, so Ready is reported whatever the state was before.
            SetCameraState(CameraState.Ready);

            // KeepScreenOn is a UI setting, so it is changed on the main thread, the same way
            // Enqueue turns it on.
            _threadService.InvokeOnMainThread(() =>
            {
                Microsoft.Maui.Devices.DeviceDisplay.KeepScreenOn = false;
            });

            StopSendingCapturedImages();
            UnregisterCameraAsync();
        }

        /// <summary>
        /// StopCameraCapture clears the ready flag, so the restart runs InitializeCamera with the
        /// flipped facing. The existing _jpegImageReader is kept, so the new camera writes into a
        /// reader created at the configured resolution.
        /// </summary>
        public Task SwitchCameraAsync()
        {
            StopCameraCapture();
            _isFrontCamera = !_isFrontCamera;
            return StartCameraCaptureAsync();
        }

        public Guid GetCameraId()
        {
            return _cameraGuid;
        }

        /// <summary>
        /// Returns a fixed range from 1 to int.MaxValue; the device is not queried.
        /// </summary>
        public DeviceSupportedFramerate GetSupportedFramerate()
        {
            return new DeviceSupportedFramerate(1, int.MaxValue);
        }

        /// <summary>
        /// Picks one camera and prepares the reader. External lenses are skipped. If no camera
        /// matches, _isCameraReady stays false. Exceptions are logged, and they also leave the
        /// camera not ready.
        /// </summary>
        private void InitializeCamera()
        {
            _logger.LogInformation("Initializing CameraService...");

            _isCameraReady = false;

            try
            {
                foreach (var cameraId in _cameraManager.GetCameraIdList())
                {
                    var characteristics = _cameraManager.GetCameraCharacteristics(cameraId);
                    var lensFacingCharacteristic = (int)characteristics.Get(CameraCharacteristics.LensFacing);

                    if (lensFacingCharacteristic == LENS_FACING_FRONT || lensFacingCharacteristic == LENS_FACING_BACK)
                    {
                        var isFrontFacing = lensFacingCharacteristic == LENS_FACING_FRONT;

                        // When _isFrontCamera is false, the first front or back camera in id order
                        // is accepted. When it is true, only a front camera is accepted.
                        if (!_isFrontCamera || isFrontFacing)
                        {
                            // Fetch supported resolutions & register current one
                            var streamConfigurationMap = (StreamConfigurationMap)characteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap);
                            // Select is lazy, so the resolution list is built from the stream map
                            // each time SupportedResolutions is enumerated.
                            SupportedResolutions = streamConfigurationMap.GetOutputSizes((int)ImageFormatType.Jpeg).Select(size => new Resolution(size.Width, size.Height));

                            VideoStats.Format = "MJpeg";
                            VideoStats.Resolution = new Resolution(_videoPersistentSettings.LiveStreamResolutionWidth, _videoPersistentSettings.LiveStreamResolutionHeight);

                            lock (_lockCameraState)
                            {
                                // The reader survives restarts. Only a resolution change, which
                                // sets it to null, makes a new one with the new size. It buffers
                                // at most two images.
                                if (_jpegImageReader == null)
                                {
                                    _jpegImageReader = ImageReader.NewInstance(
                                        _videoPersistentSettings.LiveStreamResolutionWidth,
                                        _videoPersistentSettings.LiveStreamResolutionHeight,
                                        ImageFormatType.Jpeg,
                                        2);

                                    _jpegImageReader.SetOnImageAvailableListener(_onJpegImageAvailableListener, _backgroundHandler);
                                }

                                _cameraCharacteristics = characteristics;
                                _cameraId = cameraId;
                                _isCameraReady = true;

                                // The flash availability found here allows ToggleFlashlightAsync
                                // to act, and CameraInitialized reports it to listeners.
                                _supportsFlashlight = (bool)_cameraCharacteristics.Get(CameraCharacteristics.FlashInfoAvailable);
                                CameraInitialized?.Invoke(this, new CameraInitializedEventArgs(_supportsFlashlight));
                                // break leaves the foreach loop, so the remaining cameras are not
                                // inspected.
                                break;
                            }
                        }
                    }
                }
            }
            catch (CameraAccessException e)
            {
                _logger.LogError(e, "Cannot access camera #{cameraId}", _cameraId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while initializing CameraService");
            }
        }

        /// <summary>
        /// Works out the JPEG rotation from the sensor orientation and the display rotation. Front
        /// cameras add the display degrees and other cameras subtract them. For example, a back
        /// sensor at 90 with the display at 90 gives (90-90+360)%360 = 0, and a front sensor at 270
        /// with the display at 90 gives 0. Runs on every accepted frame and when the device opens.
        /// </summary>
        private void ApplyJpegOrientation()
        {
            if (_cameraCharacteristics != null && _previewRequestBuilder != null)
            {
                try
                {
                    var rotation = _windowManager.DefaultDisplay.Rotation;
                    int deviceRotation = SensorOrientations.Get((int)rotation);

                    if ((int)_cameraCharacteristics.Get(CameraCharacteristics.LensFacing) != LENS_FACING_FRONT)
                    {
                        deviceRotation = -deviceRotation;
                    }

                    // Adding 360 keeps the sum from going negative before the modulo. For example,
                    // a back sensor at 0 with the display at 270 gives (0-270+360)%360 = 90.
                    int jpegOrientation = ((int)_cameraCharacteristics.Get(CameraCharacteristics.SensorOrientation) + deviceRotation + 360) % 360;

                    if (_bitmapRotation != jpegOrientation)
                    {
                        _logger.LogDebug("Camera service rotation changed, from {rotation}, to {degrees}", _bitmapRotation, jpegOrientation);
                        // The listener reads _bitmapRotation to rotate the decoded bitmap, so this
                        // value controls how frames look on output.
                        _bitmapRotation = jpegOrientation;
                    }

                    _previewRequestBuilder.Set(CaptureRequest.JpegOrientation, jpegOrientation);

                    try
                    {
                        if (_captureSession != null)
                        {
                            // The repeating request is stopped and restarted so the new
                            // JpegOrientation takes effect. It is skipped until OnConfigured has
                            // stored a session.
                            _captureSession.StopRepeating();
                            _captureSession.SetRepeatingRequest(_previewRequestBuilder.Build(), _preCaptureCallback, _backgroundHandler);
                        }
                    }
                    catch (Java.Lang.IllegalStateException e)
                    {
                        _logger.LogInformation(e, "Device camera capture stop fails with illegal state, can happen if you close camera while capturing");
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Unable to apply JPEG orientation on the camera");
                }
            }
        }

        /// <summary>
        /// Re-encodes the bitmap as quality-100 JPEG, publishes it as CurrentFrame, adds its size
        /// to the bit-rate counter and queues it. Frames are queued even when not recording;
        /// StopRecording clears them. The bitmap is always disposed.
        /// </summary>
        private void Enqueue(Bitmap bitmap)
        {
            if (bitmap != null)
            {
                byte[] imageBytes;
                using (var stream = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    imageBytes = stream.ToArray();
                }

                CurrentFrame = imageBytes;
                // Converts bytes to megabits. For example, a 125,000-byte frame is 1,000,000 bits,
                // which adds 1.0.
                _totalMBits += (CurrentFrame.Length*8)/1000000.0;

                lock (_framesQueue)
                {
                    if (_framesQueue.Count > MaxQueueSize)
                    {
                        _framesQueue.Dequeue();
                    }

                    _framesQueue.Enqueue(imageBytes);
                }

                // Setting KeepScreenOn on every frame keeps the screen awake for as long as frames
                // keep arriving.
                _threadService.InvokeOnMainThread(() =>
                {
                    Microsoft.Maui.Devices.DeviceDisplay.KeepScreenOn = true;
                });
            }

            bitmap?.Dispose();
        }

        #region Background thread management
        
        /// <summary>
        /// The HandlerThread's Looper runs the camera device callbacks, the session callbacks, the
        /// image listener and the torch callback, which keeps them off the caller's thread.
        /// </summary>
        private void StartBackgroundThread()
        {
            _backgroundThread = new HandlerThread("CameraBackground");
            _backgroundThread.Start();

            lock (_lockCameraState)
            {
                // The handler is published under the state lock because StartCameraCaptureAsync
                // reads it under the same lock.
                _backgroundHandler = new Handler(_backgroundThread.Looper);
            }
        }

        /// <summary>
        /// QuitSafely lets messages already queued finish, and Join waits for the thread to end.
        /// The handler is cleared only after the join succeeds.
        /// </summary>
        private void StopBackgroundThread()
        {
            if (_backgroundThread != null)
            {
                _backgroundThread.QuitSafely();

                try
                {
                    _backgroundThread.Join();
                    _backgroundThread = null;

                    lock (_lockCameraState)
                    {
                        _backgroundHandler = null;
                    }
                }
                catch (Java.Lang.InterruptedException e)
                {
                    _logger.LogError(e, "Error occured while stopping background thread");
                }
            }
        }

        #endregion

        #region State Management

        /// <summary>
        /// Raises StateChanged with the new state, then the old one, and only on a real change. It
        /// runs on whatever thread calls it, often the camera handler thread.
        /// </summary>
        private void SetCameraState(CameraState state)
        {
            if (state != State)
            {
                var oldState = State;
                State = state;
                StateChanged?.Invoke(this, new CameraStateEventArgs(state, oldState));
            }
        }

        /// <summary>
        /// Raises FlashlightChanged only when the value actually changes, so the repeated torch
        /// reports from ToggleFlashlightAsync and TorchCallback produce one event.
        /// </summary>
        private void SetFlashlightState(bool state)
        {
            if (state != IsFlashlightOn)
            {
                IsFlashlightOn = state;
                FlashlightChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Thread Methods
        
        /// <summary>
        /// Sends at most one queued frame per loop and then sleeps 1000/FrameRate ms using integer
        /// division; for example, 15 fps gives 66 ms. A thread parked in WaitOne after
        /// StopRecording sees its cancellation only when the event is set again, and then it
        /// returns.
        /// </summary>
        private void OnThreadSend(CancellationToken cancellationToken)
        {
            while (!_isDisposed && !cancellationToken.IsCancellationRequested)
            {
                _mutexRecording.WaitOne();

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                lock (_framesQueue)
                {
                    if (_framesQueue.Count > 0)
                    {
                        var oldImage = _framesQueue.Dequeue();
                        // The upload is started but not awaited, so the queue lock is held only
                        // while the frame is dequeued and the send begins.
                        _liveStreamService.UpdateCameraImageAsync(oldImage).FireAndForget();
                    }
                }

                Thread.Sleep(1000 / FrameRate);
            }
        }
        #endregion

        #region Event handlers


        /// <summary>
        /// Publishes the megabits counted over the last second as a rate rounded to three decimals,
        /// then restarts the count. For example, 2.34567 becomes 2.346.
        /// </summary>
        private void OnBitRateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            VideoStats.BitRate = Math.Round(_totalMBits, 3);
            _totalMBits = 0;
        }
        /// <summary>
        /// The task is not awaited; StartCameraCaptureAsync runs synchronously anyway.
        /// </summary>
        private void OnClientConnected(object sender, ConnectedEventArgs e)
        {
            if (ResumeCaptureOnWake)
            {
                StartCameraCaptureAsync();
            }
        }


        private void OnClientDisconnected(object sender, DisconnectedEventArgs e)
        {
            StopCameraCapture();
        }

        /// <summary>
        /// The handler is async void, so its exceptions are handled inside through OnException. A
        /// frame-rate change only updates the shared throttle interval and restarts nothing.
        /// </summary>
        private async void OnVideoSettingsUpdatedAsync(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
// Reset the service if the resolution has changed

            if (sender is IVideoPersistentSettings)
            {
                if (
                    propertyChangedEventArgs.PropertyName == nameof(IVideoPersistentSettings.LiveStreamResolutionWidth) ||
                    propertyChangedEventArgs.PropertyName == nameof(IVideoPersistentSettings.LiveStreamResolutionHeight))
                {
                    StopCameraCapture();
                    // StopCameraCapture cleared the ready flag. Dropping the reader as well makes
                    // InitializeCamera create a new one at the new width and height.
                    _jpegImageReader = null;
                    await StartCameraCaptureAsync().OnException(exception =>
                                                            {
                                                                _logger.LogError(exception, "Error applying new resolution");
                                                            });
                }
                else if (propertyChangedEventArgs.PropertyName == nameof(IVideoPersistentSettings.LiveStreamFrameRate))
                {
                    FrameRate = _videoPersistentSettings.LiveStreamFrameRate;
                }
            }
        }

        /// <summary>
        /// Reacting to this setting lets recording stop as soon as cellular data is disallowed
        /// while on a cellular network.
        /// </summary>
        private void OnGeneralSettingsPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (sender is IGeneralPersistentSettings &&
                propertyChangedEventArgs.PropertyName == nameof(IGeneralPersistentSettings.AllowCellularData))
            {
                UpdateRecordingAvailability();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The start is not awaited; it completes synchronously.
        /// </summary>
        private void OnResume()
        {
            if (ResumeCaptureOnWake)
            {
                StartCameraCaptureAsync();
            }
        }

        /// <summary>
        /// Skipping the stop when State is already Idle avoids a needless close.
        /// </summary>
        private void OnSleep()
        {
            if (SuspendCaptureOnSleep && State != CameraState.Idle)
            {
                StopCameraCapture();
            }
        }

        #endregion

        #region Camera management

        /// <summary>
        /// A network change may move the device onto cellular, which can make recording no longer
        /// allowed.
        /// </summary>
        private void OnConnectivityModified(object sender, ConnectivityModifiedEventArgs e)
        {
            UpdateRecordingAvailability();
        }
        
        /// <summary>
        /// Handles the capture session's lifecycle. It reads the outer class's static device,
        /// request builder and handler directly.
        /// </summary>
        private sealed class CameraPreviewCaptureCallback : CameraCaptureSession.StateCallback
        {
            private readonly CameraService _service;
            private readonly IThreadService _threadService;

            public CameraPreviewCaptureCallback(CameraService service, IThreadService threadService)
            {
                _service = service;
                _threadService = threadService;
            }

            public override void OnConfigured(CameraCaptureSession cameraCaptureSession)
            {
                lock (_lockCameraState)
                {
                    // The device may have been closed between CreateCaptureSession and this
                    // callback; in that case the session is not used.
                    if (_cameraDevice == null)
                    {
                        return;
                    }

                    try
                    {
                        cameraCaptureSession.SetRepeatingRequest(_previewRequestBuilder.Build(), _preCaptureCallback, _backgroundHandler);

                        // A session configured while recording, for example after a resolution
                        // restart, moves the state back to Activated.
                        if (_service.IsRecording)
                        {
                            _service.SetCameraState(CameraState.Activated);
                        }
                    }
                    catch (CameraAccessException e)
                    {
                        e.PrintStackTrace();
                        return;
                    }
                    catch (Java.Lang.IllegalStateException e)
                    {
                        e.PrintStackTrace();
                        return;
                    }

                    // The session is stored only after the repeating request succeeds. After a
                    // failure _captureSession keeps its previous value.
                    _captureSession = cameraCaptureSession;
                }
            }

            /// <summary>
            /// Only shows a toast on the main thread. State, the permit and the device are left as
            /// they are.
            /// </summary>
            public override void OnConfigureFailed(CameraCaptureSession session)
            {
                _threadService.InvokeOnMainThread(() =>
                {
                    Toast.MakeText(Application.Context, "Failed to configure camera", ToastLength.Short)?.Show();
                });
            }
        }

        /// <summary>
        /// Passed to every SetRepeatingRequest call. Both overrides are empty, so capture results
        /// are ignored.
        /// </summary>
        private sealed class PreCameraCaptureCallback : CameraCaptureSession.CaptureCallback
        {
            private readonly CameraService _service;

            public PreCameraCaptureCallback(CameraService service)
            {
                _service = service;
            }

            public override void OnCaptureProgressed(
                CameraCaptureSession session,
                CaptureRequest request,
                CaptureResult partialResult)
            {
            }

            public override void OnCaptureCompleted(
                CameraCaptureSession session,
                CaptureRequest request,
                TotalCaptureResult result)
            {
            }
        }

        /// <summary>
        /// Throttles and converts frames from the reader, and once per second reports the frame
        /// count and the average processing time to VideoStats.
        /// </summary>
        private sealed class OnJpegImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
        {
            private CameraService _service;
            private ILogger _logger;

            private int _fps = 0;
            private TimeSpan _processingTime = TimeSpan.Zero;

            /// <summary>
            /// StartCameraCaptureAsync starts this timer and StopCameraCapture stops it.
            /// </summary>
            internal readonly Timer VideoStatsTimer = new Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);

            /// <summary>
            /// The timer handler is attached here, so stats are published only after
            /// CameraService.Initialize has run.
            /// </summary>
            public void Initialize(CameraService service, ILogger logger)
            {
                _service = service;
                _logger = logger;
                VideoStatsTimer.Elapsed += OnVideoStatsTimerElapsed;
            }

            /// <summary>
            /// AcquireLatestImage skips older buffered images and can return null. Images inside
            /// the throttle interval are closed and dropped. For example, at 10 fps a frame
            /// arriving 40 ms after the last accepted one is dropped.
            /// </summary>
            public void OnImageAvailable(ImageReader reader)
            {
                if (_service == null)
                {
                    return;
                }

                Image image = null;
                try
                {
                    image = reader.AcquireLatestImage();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error occured while reading image from camera #{cameraId}", _cameraId);
                }

                // Ignore samples when the rate exceeds the current camera FPS specifications
                if (DateTime.Now < _lastGrabTime + _timeBetweenImageGrab)
                {
                    if (image != null)
                    {
                        image.Close();
                        image.Dispose();
                    }

                    return;
                }

                // The counter and the grab time are updated even when the image is null, so a null
                // image still uses up a throttle slot.
                _fps++;
                var startTime = DateTime.Now;
                _lastGrabTime = DateTime.Now;

                if (image != null)
                {
                    try
                    {
                        switch (image.Format)
                        {
                            case ImageFormatType.RawSensor:
                                break;

                            case ImageFormatType.Jpeg:
                                ByteBuffer buffer = image.GetPlanes()[0].Buffer;
                                buffer.Rewind(); //Rewind is to zero position, buffer position turns out to be quite dynamic if not rewinded

                                byte[] array = new byte[buffer.Remaining()];
                                buffer.Get(array);

                                if (array.Length != 0)
                                {
                                    // The orientation is refreshed before _bitmapRotation is read,
                                    // so this frame is rotated for the current display rotation.
                                    _service.ApplyJpegOrientation();

                                    BitmapFactory.Options options = new BitmapFactory.Options();
                                    var src = BitmapFactory.DecodeByteArray(array, 0, array.Length, options);

                                    int rotation = _service._bitmapRotation;

                                    Bitmap rotatedBitmap = src;

                                    // A rotation of 0 keeps the decoded bitmap as it is. Otherwise
                                    // a rotated copy is made and the source is disposed; Enqueue
                                    // disposes whichever bitmap it receives.
                                    if (rotation != 0)
                                    {
                                        var matrix = new Matrix();
                                        matrix.PostRotate(rotation);
                                        rotatedBitmap = Bitmap.CreateBitmap(src, 0, 0, src.Width, src.Height, matrix, true);
                                        src.Dispose();
                                    }

                                    _service.Enqueue(rotatedBitmap);
                                }

                                break;

                            default:
                                _logger.LogError("Cannot save image, unexpected image format ({imageFormat})", image.Format);
                                break;
                        }

                        // Only frames processed without an exception add to the processing time.
                        _processingTime += DateTime.Now - startTime;
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error occured while saving image.");
                    }
                    finally
                    {
                        // Closing gives the slot back to the reader, which holds at most two
                        // images; acquiring more while both are still open fails.
                        image.Close();
                        image.Dispose();
                    }
                }
            }

            /// <summary>
            /// The timer is detached and disposed after the base disposal, whether or not disposing
            /// is true.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _logger = null;
                }

                base.Dispose(disposing);

                VideoStatsTimer.Elapsed -= OnVideoStatsTimerElapsed;
                VideoStatsTimer.Dispose();
            }

            /// <summary>
            /// Starting at MinValue lets the first frame through the throttle.
            /// </summary>
            private DateTime _lastGrabTime = DateTime.MinValue;

            /// <summary>
            /// Publishes per-second values using integer division. For example, 8 frames taking 400
            /// ms in total gives 50 ms each. When no frames arrived, 0 is reported instead of
            /// dividing by zero.
            /// </summary>
            private void OnVideoStatsTimerElapsed(object sender, ElapsedEventArgs e)
            {
                _service.VideoStats.FrameRate = _fps;
                _service.VideoStats.ImageProcessingTime = _fps == 0
                    ? 0
                    : (int)_processingTime.TotalMilliseconds / _fps;

                _fps = 0;
                _processingTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Handles the device lifecycle and completes the permit handoff that
        /// StartCameraCaptureAsync started.
        /// </summary>
        private sealed class StateCallback : CameraDevice.StateCallback
        {
            private readonly CameraService _service;
            private readonly IThreadService _threadService;
            private readonly ILogger _logger;

            public StateCallback(CameraService service, ILogger logger, IThreadService threadService)
            {
                _service = service;
                _logger = logger;
                _threadService = threadService;
            }

            public override void OnOpened(CameraDevice camera)
            {
                _logger.LogInformation("Camera #{cameraId} opened successfully.", camera.Id);

                try
                {
                    lock (_lockCameraState)
                    {
                        // Releasing the permit here ends the open that StartCameraCaptureAsync
                        // began, which lets a waiting StopCameraCapture continue.
                        _mutexCameraLock.Release();

                        _cameraDevice = camera;
                        var surface = _jpegImageReader.Surface;
                        // The preview template aims the repeating request at the reader surface
                        // only; the JPEG settings below then apply to every frame.
                        _previewRequestBuilder = _cameraDevice.CreateCaptureRequest(CameraTemplate.Preview);

                        _previewRequestBuilder.AddTarget(surface);

                        // Select automatic video stabilization
                        _previewRequestBuilder.Set(CaptureRequest.ControlVideoStabilizationMode, CONTROL_MODE_AUTO);
                        _previewRequestBuilder.Set(CaptureRequest.JpegQuality, Java.Lang.Byte.ValueOf(50));
                        _previewRequestBuilder.Set(CaptureRequest.JpegThumbnailQuality, Java.Lang.Byte.ValueOf(50));
                        _previewRequestBuilder.Set(CaptureRequest.ControlMode, CONTROL_MODE_AUTO);

                        _service.ApplyJpegOrientation();

                        // Keeps IsFlashlightOn in step with the flash mode of the newly built
                        // request.
                        _service.SetFlashlightState((int)_previewRequestBuilder.Get(CaptureRequest.FlashMode) == FLASH_MODE_TORCH);

                        // The session has a single output, the reader's surface. OnConfigured then
                        // starts the repeating request on the background handler.
                        _cameraDevice.CreateCaptureSession(
                            new List<Surface> { surface },
                            new CameraPreviewCaptureCallback(_service, _threadService),
                            _backgroundHandler);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error occured while creating the capture session.");
                }
            }

            /// <summary>
            /// Runs on the background handler. IsRecording and the sender thread are left
            /// unchanged, so only State shows the loss.
            /// </summary>
            public override void OnDisconnected(CameraDevice camera)
            {
                _logger.LogInformation("Camera #{cameraId} disconnected.", camera.Id);

                // Releases the permit only when the camera never reached OnOpened, which already
                // released it.
                lock (_lockCameraState)
                {
                    _service.SetCameraState(CameraState.Idle);
                    if (!camera.Equals(_cameraDevice))
                    {
                        _mutexCameraLock.Release();
                    }
                    camera.Close();
                    _cameraDevice = null;
                }
            }

            /// <summary>
            /// Handles an error in the same way as a disconnect, including releasing the permit for
            /// a device that never reached OnOpened. The error code is only logged.
            /// </summary>
            public override void OnError(CameraDevice camera, CameraError error)
            {
                _logger.LogInformation("Camera #{cameraId} device error: {error}.", camera.Id, error);

                lock (_lockCameraState)
                {
                    _service.SetCameraState(CameraState.Idle);
                    if (!camera.Equals(_cameraDevice))
                    {
                        _mutexCameraLock.Release();
                    }
                    camera.Close();
                    _cameraDevice = null;
                }
            }
        }

        /// <summary>
        /// Reports torch changes for every camera, including changes not made through
        /// ToggleFlashlightAsync. It filters them to the current _cameraId and mirrors them into
        /// IsFlashlightOn.
        /// </summary>
        private sealed class TorchCallback : CameraManager.TorchCallback
        {
            private readonly CameraService _service;

            public TorchCallback(CameraService service)
            {
                _service = service;
            }

            public override void OnTorchModeChanged(string cameraId, bool enabled)
            {
                if (_cameraId == cameraId)
                {
                    _service.SetFlashlightState(enabled);
                }
            }

            public override void OnTorchModeUnavailable(string cameraId)
            {
                // When the torch becomes unavailable, the flashlight is reported as off.
                if (_cameraId == cameraId)
                {
                    _service.SetFlashlightState(false);
                }
            }
        }

        /// <summary>
        /// Clears the unit id at once, so GetCameraId returns Guid.Empty, and then returns before
        /// unregistration finishes. Failures are only logged.
        /// </summary>
        private void UnregisterCameraAsync()
        {
            _cameraGuid = Guid.Empty;

            _liveStreamService
                .UnregisterCameraFeedAsync()
                .OnException(exception =>
                             {
                                 _logger.LogError(exception, "Error when unregistering camera feed");
                             })
                .FireAndForget();
        }

        /// <summary>
        /// Stops recording only while recording, when cellular data is disallowed and the
        /// connection is cellular. A later change back to another network does not restart it.
        /// </summary>
        private void UpdateRecordingAvailability()
        {
            if (IsRecording && !_generalPersistentSettings.AllowCellularData && _connectivityService.IsCellular)
            {
                StopRecording();
            }
        }

        #endregion

        #region App LifeCycle

        /// <summary>
        /// Steps other than OnResume and OnSleep are ignored.
        /// </summary>
        private void OnAppLifeCycleEvent(AppLifeCycleStep appLifeCycleStep)
        {
            if (appLifeCycleStep == AppLifeCycleStep.OnResume)
            {
                OnResume();
            }
            else if (appLifeCycleStep == AppLifeCycleStep.OnSleep)
            {
                OnSleep();
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// StopRecording runs first, then the background thread is joined, then the device is
        /// closed. _isDisposed is set last, and the sender loop checks it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                StopRecording();
                StopBackgroundThread();
                StopCameraCapture();

                if (_client != null)
                {
                    _client.Connected -= OnClientConnected;
                    _client.Disconnected -= OnClientDisconnected;
                }

                _cameraManager?.UnregisterTorchCallback(_torchCallback);
                _cameraManager?.Dispose();
                _powerManager?.Dispose();
                _windowManager?.Dispose();
                _preCaptureCallback?.Dispose();
                _stateCallback.Dispose();
                _torchCallback?.Dispose();

                _bitRateTimer.Elapsed -= OnBitRateTimerElapsed;
                _videoPersistentSettings.PropertyChanged -= OnVideoSettingsUpdatedAsync;
                _generalPersistentSettings.PropertyChanged -= OnGeneralSettingsPropertyChanged;
                _connectivityService.ConnectivityModified -= OnConnectivityModified;
                ((IDisposable)_connectivityService).Dispose();

                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer runs the same cleanup through Dispose(false), unless Dispose already set
        /// _isDisposed.
        /// </summary>
        ~CameraService()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Enqueue adds to this on the camera handler thread, and the bit-rate timer reads and
        /// resets it once per second.
        /// </summary>
        private double _totalMBits;
        /// <summary>
        /// Written by the FrameRate setter and read by the image listener's throttle check.
        /// </summary>
        private static TimeSpan _timeBetweenImageGrab;
        private static int _frameRate;
        private static readonly SparseIntArray SensorOrientations = new SparseIntArray();
        private readonly Timer _bitRateTimer = new Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);
        private readonly OnJpegImageAvailableListener _onJpegImageAvailableListener = new OnJpegImageAvailableListener();
        private IWorkspaceSecurityCenterClient _client;
        private readonly IConnectivityService _connectivityService;
        private readonly IVideoPersistentSettings _videoPersistentSettings;
        private readonly IGeneralPersistentSettings _generalPersistentSettings;
        private readonly ILogger _logger;
        private readonly IThreadService _threadService;
        private readonly ILiveStreamService _liveStreamService;
        /// <summary>
        /// Gates the sender thread. StartRecordingAsync sets it and StopRecording resets it; it
        /// starts unsignaled.
        /// </summary>
        private readonly ManualResetEvent _mutexRecording = new ManualResetEvent(false);
        private readonly CameraManager _cameraManager;
        private readonly PowerManager _powerManager;
        private readonly IWindowManager _windowManager;

        private PowerManager.WakeLock _wakeLock;
        /// <summary>
        /// Static so that the nested callbacks can compare and clear it directly. StopCameraCapture
        /// sets it to null.
        /// </summary>
        private static string _cameraId;
        private Guid _cameraGuid;
        private static CameraDevice _cameraDevice;
        /// <summary>
        /// Degrees in the range 0 to 359, written by ApplyJpegOrientation and read by the listener
        /// when it rotates bitmaps.
        /// </summary>
        private int _bitmapRotation;

        private CameraCharacteristics _cameraCharacteristics;
        private static CameraCaptureSession _captureSession;
        private static CaptureRequest.Builder _previewRequestBuilder;
        private static CameraCaptureSession.CaptureCallback _preCaptureCallback;
        private readonly CameraDevice.StateCallback _stateCallback;
        private readonly TorchCallback _torchCallback;
        private HandlerThread _backgroundThread;
        private static Handler _backgroundHandler;
        private static ImageReader _jpegImageReader;

        /// <summary>
        /// A single permit serializes opening and closing the camera. A StateCallback method,
        /// running on the handler thread, can release a permit taken on the caller's thread.
        /// </summary>
        private static readonly Java.Util.Concurrent.Semaphore _mutexCameraLock = new Java.Util.Concurrent.Semaphore(1);
        /// <summary>
        /// Guards the handler snapshot, the device, the reader, the camera id and the session
        /// stored by the callbacks.
        /// </summary>
        private static readonly object _lockCameraState = new object();

        private bool _isCameraReady;
        /// <summary>
        /// SwitchCameraAsync flips this flag, and InitializeCamera reads it to choose the lens.
        /// </summary>
        private bool _isFrontCamera;
        private bool _supportsFlashlight;

        private CancellationTokenSource _threadCancellationTokenSource;
        /// <summary>
        /// The constructor argument only sets the initial capacity; Enqueue enforces the limit.
        /// </summary>
        private readonly Queue<byte[]> _framesQueue = new Queue<byte[]>(MaxQueueSize);
        private int _frameCounter = 1;

        private bool _isDisposed = false;

        private byte[] _currentFrame;
    }
}
