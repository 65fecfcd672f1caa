/*
 * Hosts a Camera2 preview on a texture view and takes JPEG still photos, passing each photo and
 * its rotation to the Preview component's ImageCapturedCommand. On resume it refreshes camera
 * permission and starts a background handler thread. It then opens the first camera that is not
 * front-facing once the texture surface exists. Opening reads the camera's sizes, picks a preview
 * size and a still-capture size, and sets up the view transform and an ImageReader. Listener
 * classes call back into the internal methods to build the preview session and to step through
 * focus lock, exposure precapture and still capture, tracked in State. CameraOpenCloseLock
 * serialises opening and closing, and pause closes the camera before stopping the thread.
 */
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Services.Camera.Listeners;
using Lantedor.Mobile.UI.Services.Camera.Views;
using Java.Util.Concurrent;
using Microsoft.Extensions.Logging;
using static Android.Resource;
using Object = Java.Lang.Object;
using static Lantedor.Mobile.Core.Container.InstanceResolver;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.UI.Services.Camera;

public sealed class CameraFragment : Fragment, TextureView.ISurfaceTextureListener
{
    /// <summary>
    /// Single-permit semaphore shared by OpenCamera, which waits up to 2500 ms for it, and
    /// CloseCamera, which waits without a limit and releases it in its finally block.
    /// </summary>
    public Java.Util.Concurrent.Semaphore CameraOpenCloseLock = new(1);

    /// <summary>
    /// Current step of the still-capture sequence; LockFocus, RunPreCaptureSequence and UnlockFocus
    /// write it, and being public it can be read and changed outside this class.
    /// </summary>
    public CameraState State = CameraState.StatePreview;

    private readonly ILogger _logger;
    private readonly IPermissionsService _permissionsService;
    private readonly IThreadService _threadService;
    private bool _flashSupported;
    private bool _hasPermission;
    private bool _isBusy;
    private bool _isAvailable;
    /// <summary>
    /// Sizes the camera offers for a SurfaceTexture output; ConfigurePreview picks _previewSize
    /// from them.
    /// </summary>
    private Android.Util.Size[] _previewOutputSizes;
    private HandlerThread _backgroundThread;
    private string _cameraId;
    /// <summary>
    /// JPEG sizes of the chosen camera; SetUpCameraOutputs takes the largest by area for still
    /// capture.
    /// </summary>
    private Android.Util.Size[] _cameraOutputSizes;
    private int? _cameraType; //0 -> front cam, 1 -> back cam
    private ImageAvailableListener _capturedImageAvailable;
    private ImageReader _imageReader;
    private CameraCaptureListener _captureListener;
    /// <summary>
    /// Chosen preview size; it drives the view's aspect ratio, the texture transform and the
    /// texture's default buffer size in CreateCameraPreviewSession.
    /// </summary>
    private Android.Util.Size _previewSize;
    /// <summary>
    /// Sensor mount angle in degrees, read from the camera characteristics; used to swap the
    /// preview bounds and to compute the image rotation.
    /// </summary>
    private int _sensorOrientation;

    private CameraStateListener? _stateCallback;
    private AutoFitTextureView? _textureView;
    
    /// <summary>
    /// Builder pattern used to configure image preview capture.
    /// </summary>
    public CaptureRequest.Builder? PreviewRequestBuilder { get; set; }

    /// <summary>
    /// Builder pattern used to configure image still capture.
    /// </summary>
    public CaptureRequest.Builder? StillCaptureBuilder { get; set; }

    /// <summary>
    /// Handler running on the camera background thread.
    /// </summary>
    public Handler? BackgroundHandler { get; set; }

    /// <summary>
    /// Represents a physical camera on the device.
    /// </summary>
    public CameraDevice? CameraDevice { get; set; }

    /// <summary>
    /// Instance of the Camara2 API Session for both preview and still capture.
    /// </summary>
    public CameraCaptureSession? CaptureSession { get; set; }

    /// <summary>
    /// Configured image request for preview (not taking picture)
    /// </summary>
    public CaptureRequest? PreviewRequest { get; set; }

    public CameraPreview Preview { get; init; }

    /// <summary>
    /// Each of these three setters stores the value and mirrors it onto Preview when one is set, so
    /// the component reflects busy, available and permission state.
    /// </summary>
    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            _isBusy = value;
            if (Preview != null) Preview.IsBusy = value;
        }
    }

    public bool IsAvailable
    {
        get => _isAvailable;
        set
        {
            _isAvailable = value;
            if (Preview != null) Preview.IsAvailable = value;
        }
    }

    public bool HasPermission
    {
        get => _hasPermission;
        set
        {
            _hasPermission = value;
            if (Preview != null) Preview.HasPermission = value;
        }
    }

    public CameraFragment()
    {
        // Services are resolved from the container here; the JNI constructor below leaves them
        // null, which OnResume checks before using them.
        _logger = Resolve<ILogger<CameraFragment>>();
        _permissionsService = Resolve<IPermissionsService>();
        _threadService = Resolve<IThreadService>();
    }

    public CameraFragment(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public override async void OnAttach(Android.Content.Context context)
    {
        base.OnAttach(context);
        _hasPermission = false;
        // Backing fields are written directly, so Preview is not told of these initial values;
        // only the HasPermission assignment in AskCameraPermissionAsync goes through the property.
        _isBusy = true;
        _isAvailable = false;

        // async void: the permission request can complete after OnAttach has returned, so
        // HasPermission may still be false for a while.
        await AskCameraPermissionAsync();
    }

    public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
    {
        // Reached when OnResume registered this fragment as the listener because the texture was
        // not ready yet.
        OpenCamera();
    }

    public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
    {
        CloseCamera();
        // Returning true tells the texture view that no more rendering happens on this
        // SurfaceTexture, so the view releases it.
        return true;
    }

    public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
    {
        // Every size change closes the camera and goes through a full OpenCamera call, which
        // re-reads the characteristics and re-creates the outputs.
        CloseCamera();
        OpenCamera();
    }

    public void OnSurfaceTextureUpdated(SurfaceTexture surface)
    {
    }

    public override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Both listeners hold this fragment and must exist before OpenCamera and LockFocus hand
        // them to the camera.
        _stateCallback = new CameraStateListener(this);
        _captureListener = new CameraCaptureListener(this);
    }

    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        return inflater.Inflate(_Microsoft.Android.Resource.Designer.Resource.Layout.camera_fragment, container, false)!;
    }

    public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
    {
        // OnResume dereferences this view with a null-forgiving operator, so the layout must
        // contain a texture element of this type.
        _textureView = (AutoFitTextureView)view.FindViewById(_Microsoft.Android.Resource.Designer.Resource.Id.texture)!;
    }

    private void OpenCamera()
    {
        // Without permission nothing is opened and no state changes.
        if (!HasPermission) return;

        try
        {
            IsBusy = true;
            if (!(Activity?.GetSystemService(Android.Content.Context.CameraService) is CameraManager manager) ||
                Activity == null!) throw new NullReferenceException("Could not access camera service.");

            // Order matters: this step fills the size arrays, sensor orientation and camera id
            // that SetUpCameraOutputs and the OpenCamera call below read.
            RetrieveCameraCharacteristics(manager);

            SetUpCameraOutputs();

            try
            {
                // Waits at most 2500 ms for the open/close permit; a timeout becomes a
                // RuntimeException that the outer catch turns into an unavailable camera. On
                // success the permit is not released in this method.
                if (!CameraOpenCloseLock.TryAcquire(2500, TimeUnit.Milliseconds))
                {
                    throw new Java.Lang.RuntimeException("Time out waiting to lock camera opening.");
                }
                else
                {
                    // Opening completes asynchronously; _stateCallback receives the result on
                    // BackgroundHandler's thread.
                    manager.OpenCamera(_cameraId, _stateCallback, BackgroundHandler);
                }
            }
            catch (CameraAccessException ex)
            {
                _logger.LogError("Something went wrong while opening the camara through the camera manager, {0}", ex.Message);
                // Opening failed after the permit was taken, so it is given back before rethrowing
                // to the outer handler.
                CameraOpenCloseLock.Release();
                throw;
            }
            catch (Java.Lang.InterruptedException exception)
            {
                _logger.LogError("Interrupted while trying to lock camera opening, {0}", exception.Message);
                // Interruption happens while waiting, before any permit is held, so nothing is
                // released here.
                throw;
            }
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while opening the camera, {0}", e.Message);
            // Java failures from the steps above, including a timeout or failed output setup, end
            // here: the error is logged, not rethrown, and the camera is flagged unavailable.
            IsAvailable = false;
        }
        finally
        {
            // Runs on every path, so Preview stops showing busy even when opening failed.
            IsBusy = false;
        }
    }

    #region Permissions

    private async Task AskCameraPermissionAsync()
    {
        try
        {
            var permission = _permissionsService.GetPermission(Permission.Camera);
            // ConfigureAwait(true) resumes on the captured context, so the HasPermission setter
            // updates Preview there.
            var permissionStatus = await permission.RequestAsync().ConfigureAwait(true);
            HasPermission = permissionStatus == Lantedor.Mobile.Core.Permissions.PermissionStatus.Granted;
        }
        catch (Java.Lang.Exception ex)
        {
            _logger.LogError("Failed to ask for camera permissions: {0}", ex.Message);
            HasPermission = false;
        }
    }

    private async Task RefreshCameraPermissionAsync()
    {
        try
        {
            var permission = _permissionsService?.GetPermission(Permission.Camera);
            // Only checks the current status without prompting, unlike AskCameraPermissionAsync.
            var permissionStatus = await permission?.CheckStatusAsync()!;
            HasPermission = permissionStatus == Lantedor.Mobile.Core.Permissions.PermissionStatus.Granted;
        } catch (Java.Lang.Exception ex)
        {
            _logger.LogError("Failed to refresh camera permissions: {0}", ex.Message);
            HasPermission = false;
        }
    }

    #endregion

    #region Resume/Pause/Configure

    public override async void OnResume()
    {
        base.OnResume();
        // True when Android created the fragment through the JNI constructor, which resolves no
        // services; then nothing is started.
        if (_permissionsService is null) return;

        await RefreshCameraPermissionAsync().ConfigureAwait(true);
        // The thread starts before OpenCamera so BackgroundHandler is set when it is passed to
        // OpenCamera and to the ImageReader listener.
        StartBackgroundThread();
        if (_textureView!.IsAvailable)
        {
            OpenCamera();
        }
        else
        {
            // Deferred open: OnSurfaceTextureAvailable calls OpenCamera once the surface exists.
            _textureView.SurfaceTextureListener = this;
        }
    }

    public override void OnPause()
    {
        // Closing first keeps BackgroundHandler alive while the session and device are closed;
        // StopBackgroundThread then nulls it.
        CloseCamera();
        StopBackgroundThread();
        base.OnPause();
    }

    private void SetUpCameraOutputs()
    {
        try
        {
            // When the camera reports no JPEG sizes, a Java exception is thrown; OpenCamera
            // catches it and marks the camera unavailable.
            var largestStillCaptureOutput =
                (_cameraOutputSizes ?? Array.Empty<Android.Util.Size>())
                    .OrderByDescending(size => size.Width * size.Height).FirstOrDefault()
                ?? throw new Java.Lang.IllegalStateException("No JPEG output sizes available.");
            // The preview size is chosen first because the aspect ratio and transform below read
            // _previewSize.
            ConfigurePreview(_previewOutputSizes);
            // Example: JPEG sizes 4000x3000 (12,000,000 pixels) and 1920x1080 (2,073,600 pixels)
            // give a 4000x3000 still capture, whatever preview size was chosen.
            ConfigureImageStillCapture(largestStillCaptureOutput);

            // Anything but landscape, including an undefined orientation, swaps the preview width
            // and height because camera sizes are given in landscape terms; a 1920x1080 preview
            // gives a 1080:1920 view in portrait.
            if (Resources.Configuration?.Orientation != Android.Content.Res.Orientation.Landscape)
            {
                _textureView!.SetAspectRatio(_previewSize.Height, _previewSize.Width);
            }
            else
            {
                _textureView!.SetAspectRatio(_previewSize.Width, _previewSize.Height);
            }

            // Uses the view's current size, which may be zero before layout;
            // ConfigureTextureTransform logs its own failures instead of throwing.
            ConfigureTextureTransform(_textureView!.Width, _textureView!.Height);
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Failed accessing camera device during SetUpCameraOutputs, {0}", e.Message);
            // Both catches only log and rethrow, leaving OpenCamera to mark the camera
            // unavailable.
            throw;
        }
        catch (Java.Lang.Exception exception)
        {
            _logger.LogError("Failed during SetUpCameraOutputs, {0}", exception.Message);
            throw;
        }
    }

    private void RetrieveCameraCharacteristics(CameraManager manager)
    {
        /* Look through all the physical outputs until we have one that matches what we need.
         This code looks for the back-facing camera.
        This logic will need to be changed if we wanted to support multiple cameras */
        foreach (var cameraId in manager.GetCameraIdList())
        {
            var cameraCharacteristics = manager.GetCameraCharacteristics(cameraId);
            var lensOrientation = (int?)(int)cameraCharacteristics.Get(CameraCharacteristics.LensFacing);

            // Front-facing lenses are skipped, so the first back or external camera in the id list
            // is the one used.
            if (lensOrientation is (int)LensFacing.Front) continue;

            var map = (StreamConfigurationMap?)cameraCharacteristics.Get(
                CameraCharacteristics.ScalerStreamConfigurationMap);

            // A missing stream configuration map stops the search with a .NET exception instead of
            // trying the next camera.
            if (cameraCharacteristics is null || map is null)
                throw new NullReferenceException("Camera characteristics where unavailable during output setup.");

            /* Output sizes for JPEG still captures and for the preview surface texture */
            _cameraOutputSizes = map.GetOutputSizes((int)ImageFormatType.Jpeg) ?? Array.Empty<Android.Util.Size>();
            // Absent output sizes become empty arrays, so later code sees no sizes instead of
            // null.
            _previewOutputSizes =
                map.GetOutputSizes(Java.Lang.Class.FromType(typeof(SurfaceTexture)))
                ?? Array.Empty<Android.Util.Size>();

            _sensorOrientation = (int)cameraCharacteristics.Get(CameraCharacteristics.SensorOrientation);
            var available = (Java.Lang.Boolean?)cameraCharacteristics.Get(CameraCharacteristics.FlashInfoAvailable);

            // A null flash entry counts as no flash, which turns SetFlash into a no-op.
            _flashSupported = available != null && (bool)available;
            _cameraType = lensOrientation;
            _cameraId = cameraId;
            // Only the first qualifying camera is used; when none qualifies the loop finishes and
            // every field keeps its earlier value.
            break;
        }
    }

    private void ConfigurePreview(Android.Util.Size[] previewOutputSizes)
    {
        // In each dimension the preview is bounded by the smaller of the texture view and the
        // screen, so it never exceeds either.
        var (screenSizeWidth, screenSizeHeight) = GetDisplaySize();
        var rotatedPreviewWidth = screenSizeWidth;
        var rotatedPreviewHeight = screenSizeHeight;
        var maxPreviewWidth =
            _textureView!.Width > rotatedPreviewWidth ? screenSizeWidth : _textureView!.Width;
        var maxPreviewHeight =
            _textureView!.Height > rotatedPreviewHeight ? screenSizeHeight : _textureView!.Height;

        /* Swap width and height when the sensor is rotated */
        switch (_sensorOrientation)
        {
            // For a sensor mounted at 90 or 270 degrees the bounds swap axes: texture 1080x1920,
            // screen 1080x2340 and orientation 90 give a maximum of 1920x1080 instead of
            // 1080x1920.
            case 90:
            case 270:
                maxPreviewWidth =
                    _textureView!.Height > rotatedPreviewHeight
                        ? screenSizeHeight
                        : _textureView!.Height;
                maxPreviewHeight =
                    _textureView!.Width > rotatedPreviewWidth ? screenSizeWidth : _textureView!.Width;
                break;
        }

        var maxPreviewSize = new Android.Util.Size(maxPreviewWidth, maxPreviewHeight);
        // CameraUtils.ChooseOptimalSize receives the offered sizes, this bound and the sensor
        // angle, and supplies the preview size.
        _previewSize =
            CameraUtils.ChooseOptimalSize(previewOutputSizes, maxPreviewSize, _sensorOrientation);
    }

    private void ConfigureImageStillCapture(Android.Util.Size captureSize)
    {
        // The reader holds up to two JPEG images at the still-capture size; its surface becomes a
        // session target in CreateCameraPreviewSession.
        _imageReader = ImageReader.NewInstance(captureSize.Width, captureSize.Height, ImageFormatType.Jpeg, 2);
        _capturedImageAvailable = new ImageAvailableListener();
        // Each delivered image's bytes move to the main thread. There the rotation is computed
        // from the display rotation at that moment and passed with the bytes to OnCaptureImage.
        _capturedImageAvailable.ImageAvailable += (_, bytes) =>
        {
            _threadService.InvokeOnMainThread(() =>
            {
                var rotation = GetRotationCompensation();
                OnCaptureImage(this, (bytes, rotation));
            });
        };
        
        // Image callbacks are delivered on BackgroundHandler's thread.
        _imageReader.SetOnImageAvailableListener(_capturedImageAvailable, BackgroundHandler);
    }

    private void ConfigureTextureTransform(int viewWidth, int viewHeight)
    {
        try
        {
            // A missing view, preview size or activity is logged and the transform is left
            // unchanged.
            if (_textureView == null || _previewSize == null || Activity == null)
            {
                throw new NullReferenceException("View parameter was not set properly;");
            }

            // The matrix is computed from the view size, the preview size and the current display
            // rotation.
            var matrix = CameraUtils.ComputeTransformMatrix(viewWidth, viewHeight, _previewSize,
                GetDisplayRotation());
            _textureView.SetTransform(matrix);
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while ConfigureTransform, {0}", e.Message);
        }
    }

    #endregion

    #region Startup/Shutdown

    private void StartBackgroundThread()
    {
        try
        {
            _backgroundThread = new HandlerThread("CameraBackground");
            _backgroundThread.Start();
            // Each resume creates a new thread and handler; the handler runs on that thread's
            // looper.
            BackgroundHandler = new Android.OS.Handler(_backgroundThread.Looper!);
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while starting background thread, {0}", e.Message);
        }
    }

    private void StopBackgroundThread()
    {
        try
        {
            if (_backgroundThread is not null)
            {
                // QuitSafely lets messages already queued finish, and Join blocks until the thread
                // has ended.
                _backgroundThread.QuitSafely();
                _backgroundThread.Join();
            }

            // Both references are cleared so no stale handler remains after pause.
            _backgroundThread = null;
            BackgroundHandler = null;
        }
        catch (Java.Lang.InterruptedException e)
        {
            _logger.LogError("Background thread failed to stop, {0}", e.Message);
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while stopping background thread, {0}", e.Message);
        }
    }

    private void CloseCamera()
    {
        try
        {
            // Blocks with no timeout until the permit is free.
            CameraOpenCloseLock.Acquire();

            // Teardown order: session, then device, then the image reader whose surface the
            // session used.
            CloseSession();

            if (CameraDevice != null)
            {
                CameraDevice.Close();
                CameraDevice = null;
            }

            if (_imageReader != null)
            {
                _imageReader.Close();
                _imageReader = null;
            }
        }
        catch (Java.Lang.InterruptedException e)
        {
            _logger.LogError("Interrupted while trying to lock camera closing: {0}", e.Message);
            // The finally block still releases the permit before the interruption propagates.
            throw;
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while closing the camera device: {0}", e.Message);
            IsAvailable = false;
        }
        finally
        {
            // Released on every path, leaving the lock free for the next OpenCamera.
            CameraOpenCloseLock.Release();
        }
    }

    private void CloseSession()
    {
        if (CaptureSession is null) return;

        try
        {
            // The repeating preview is stopped and pending captures are aborted before closing; on
            // failure the error is logged and CaptureSession keeps its old reference.
            CaptureSession.StopRepeating();
            CaptureSession.AbortCaptures();
            CaptureSession.Close();
            CaptureSession.Dispose();
            CaptureSession = null;
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Something went wrong while closing capture session: {0}", e.Message);
        }
    }

    #endregion

    #region Image Capturing

    internal void CreateCameraPreviewSession()
    {
        // IsBusy stays true until the finally block, which runs even when a null device or texture
        // throws past the CameraAccessException handler.
        IsBusy = true;

        try
        {
            if (CameraDevice is null)
            {
                throw new NullReferenceException("Camera device was not initialize");
            }

            var texture = _textureView?.SurfaceTexture;

            if (texture is null)
            {
                throw new NullReferenceException("Camera preview texture is not initialized");
            }

            // The texture buffer is sized to the chosen preview size so frames match the transform
            // computed earlier.
            texture.SetDefaultBufferSize(_previewSize.Width, _previewSize.Height);
            var surface = new Surface(texture);

            // Both builders are made once per session: the preview request targets the texture
            // surface and the still-capture request targets the ImageReader surface.
            PreviewRequestBuilder = CameraDevice.CreateCaptureRequest(CameraTemplate.Preview);
            PreviewRequestBuilder.AddTarget(surface);
            StillCaptureBuilder = CameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
            StillCaptureBuilder.AddTarget(_imageReader!.Surface);

            // Requests may only target surfaces registered with the session, so both outputs are
            // listed.
            var surfaces = new List<Surface>
            {
                surface,
                _imageReader!.Surface
            };

            // A null handler makes CameraSessionListener's callbacks run on the calling thread's
            // looper.
            CameraDevice.CreateCaptureSession(surfaces, new CameraSessionListener(this, _logger), null);
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Something went wrong while CreateCameraPreviewSession , {0}", e.Message);
            IsAvailable = false;
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Only starts the sequence with LockFocus; the remaining steps are the internal methods below,
    /// called from outside this class.
    /// </summary>
    internal void InitiateCaptureSequence()
    {
        LockFocus();
    }

    /// <summary>
    /// Lock focus as the first step for a still image capture.
    /// </summary>
    internal void LockFocus()
    {
        // IsBusy is set here and cleared only by UnlockFocus, so it stays true across the whole
        // capture sequence.
        IsBusy = true;

        try
        {
            /* Lock the focus trigger */
            PreviewRequestBuilder!.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Start);
            // State changes before Capture is issued so that the result delivered to
            // _captureListener on the background thread already sees the waiting state.
            State = CameraState.StateWaitingFocusLock;
            // One-shot request; the repeating PreviewRequest built earlier is not changed by the
            // trigger now set in the builder.
            CaptureSession!.Capture(PreviewRequestBuilder.Build()!, _captureListener, BackgroundHandler);
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Something went wrong while locking focus for still capture, {0}", e.Message);
            UnlockFocus();
        }
    }

    /// <summary>
    /// Run exposure precapture sequence for capturing a still image. 
    /// This is executed just before capturing a still image
    /// </summary>
    internal void RunPreCaptureSequence()
    {
        try
        {
            /* Start the exposure precapture trigger */
            PreviewRequestBuilder!.Set(CaptureRequest.ControlAePrecaptureTrigger,
                (int)ControlAEPrecaptureTrigger.Start);
            // Same pattern as LockFocus: the state is set before the one-shot request that carries
            // the precapture trigger.
            State = CameraState.StateWaitingPreCapture;
            CaptureSession!.Capture(PreviewRequestBuilder.Build()!, _captureListener, BackgroundHandler);
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Something went wrong while pre-capture sequence for still capture, {0}", e.Message);
            // An access failure returns the camera to preview by cancelling both triggers.
            UnlockFocus();
        }
    }

    /// <summary>
    /// Capture a still image with a pre-configured captured request.
    /// </summary>
    internal void CaptureStillPicture()
    {
        try
        {
            if (Activity is null || CameraDevice is null)
            {
                throw new NullReferenceException("Camera device was unavailable during still image capture.");
            }

            // Continuous-picture focus and the current flash mode are applied to the still request
            // just before it is built.
            StillCaptureBuilder!.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.ContinuousPicture);
            SetFlash(StillCaptureBuilder);

            // StillPictureSessionCallback receives this capture's result instead of
            // _captureListener.
            CaptureSession!.Capture(StillCaptureBuilder.Build()!, new StillPictureSessionCallback(this),
                BackgroundHandler);
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Failed to access camera for taking picture {0}", e.Message);
            UnlockFocus();
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Failed to take picture {0}", e.Message);
            // Both failure paths end the sequence through UnlockFocus, which also clears IsBusy.
            UnlockFocus();
        }
    }

    /// <summary>
    /// State cleanup method after a still image has been capture.
    /// </summary>
    internal void UnlockFocus()
    {
        try
        {
            // Cancels the focus and precapture triggers in a single one-shot capture with no
            // listener, then returns State to preview. The cancel values stay in the builder until
            // SetupRepeatingRequest resets them to idle.
            PreviewRequestBuilder!.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Cancel);
            PreviewRequestBuilder.Set(CaptureRequest.ControlAePrecaptureTrigger,
                (int)ControlAEPrecaptureTrigger.Cancel);
            CaptureSession!.Capture(PreviewRequestBuilder.Build()!, null, BackgroundHandler);
            State = CameraState.StatePreview;
        }
        catch (CameraAccessException e)
        {
            _logger.LogError("Failed to unlock focus {0}", e.Message);
        }
        finally
        {
            // IsBusy is cleared even when the cancel request fails.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Configure the required flash mode for still image capture.
    /// </summary>
    /// <param name="requestBuilder"></param>
    internal void SetFlash(CaptureRequest.Builder requestBuilder)
    {
        // Without flash hardware the request keeps whatever auto-exposure mode it already has.
        if (_flashSupported)
        {
            requestBuilder.Set(
                CaptureRequest.ControlAeMode,
                (int)CameraUtils.FlashModeToAeMode(Preview.FlashMode));
        }
    }

    internal void SetupRepeatingRequest()
    {
        try
        {
            // Sets continuous-picture focus, idle triggers and the flash mode, then replaces the
            // repeating request, so any leftover Start or Cancel trigger is cleared.
            PreviewRequestBuilder!.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.ContinuousPicture);
            PreviewRequestBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Idle);
            PreviewRequestBuilder.Set(
                CaptureRequest.ControlAePrecaptureTrigger,
                (int)ControlAEPrecaptureTrigger.Idle);
            SetFlash(PreviewRequestBuilder);

            PreviewRequest = PreviewRequestBuilder.Build();
            CaptureSession!.SetRepeatingRequest(PreviewRequest, _captureListener, BackgroundHandler);
        }
        catch (Java.Lang.Exception e)
        {
            _logger.LogError("Was unable to configure preview request for camera {0}: {1}", _cameraId, e.Message);
            // Unlike the other capture steps, a failure here is rethrown to the caller.
            throw;
        }
    }

    private void OnCaptureImage(object a, (byte[] Bytes, int Rotation) tuple)
    {
        // Hands the bytes and rotation to Preview's ImageCapturedCommand; nothing happens when no
        // command is set.
        Preview.ImageCapturedCommand?.Execute(new ImageCapturedEventArgs(tuple.Bytes, tuple.Rotation));
    }

    #endregion
    
    # region Helpers

    /// <summary>
    /// Returns the window bounds on API 30 and later and the default display size otherwise; a null
    /// display leaves 0x0.
    /// </summary>
    private Tuple<int, int> GetDisplaySize()
    {
        // >= API 30
        if ((int)Android.OS.Build.VERSION.SdkInt >= 30)
        {
            var metrics = Activity.WindowManager!.CurrentWindowMetrics;
            var bounds = metrics.Bounds;
            return new Tuple<int, int>(bounds.Width(), bounds.Height());
        }

        //  <= API 29
        var display = Activity.WindowManager!.DefaultDisplay;
        var size = new Android.Graphics.Point();
        display?.GetSize(size);
        return new Tuple<int, int>(size.X, size.Y);
    }

    private int GetDisplayRotationDegrees()
    {
        var displayRotation = GetDisplayRotation();
        return CameraUtils.SurfaceOrientationToInt(displayRotation);
    }

    private SurfaceOrientation GetDisplayRotation()
    {
        // Any missing link (activity, window manager or display) falls back to no rotation.
        return Activity?.WindowManager?.DefaultDisplay?.Rotation ?? SurfaceOrientation.Rotation0;
    }
    

    /// <summary>
    /// Get the required rotation factor to ensure the captured image has the right orientation.
    /// </summary>
    private int GetRotationCompensation()
    {
        var rotationDegrees = GetDisplayRotationDegrees();
        // A _cameraType of 0 adds the display rotation to the sensor angle, and any other value
        // subtracts it; the +360 keeps the result non-negative. With sensor 90 and display
        // rotation 90 this gives 180 for 0 and 0 otherwise.
        rotationDegrees = _cameraType == 0
            ? (_sensorOrientation + rotationDegrees) % 360
            : (_sensorOrientation - rotationDegrees + 360) % 360;
        return rotationDegrees;
    }
    #endregion
}
