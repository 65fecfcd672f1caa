using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.UI.Effects;

namespace Lantedor.Mobile.UI.Behaviors;

/// <summary>
/// Feeds map camera positions to MapCameraChangedCommand while following the user, using filtered
/// positions and compass headings.
/// </summary>
public class MapGeolocationBehavior : BehaviorBase<Microsoft.Maui.Controls.Maps.Map>, IGeolocationListener
{
    public static readonly BindableProperty GeolocationModeProperty =
        BindableProperty.Create(nameof(GeolocationMode), typeof(GeolocationMode), typeof(MapGeolocationBehavior), propertyChanged: OnGeolocationModePropertyChanged);

    public static readonly BindableProperty MapCameraChangedCommandProperty =
        BindableProperty.Create(nameof(MapCameraChangedCommand), typeof(ICommand), typeof(MapGeolocationBehavior));

    private const int PositionAndHeadingTilt = 40;
    private const int MaximalDistanceRadiusInMetersWhenTrackingUser = 150;
    /// <summary>
    /// At 3, a change from 90 to 92 degrees is ignored but 90 to 93 moves the camera.
    /// </summary>
    private const double HeadingChangedThresholdInDegrees = 3; //Do not change heading unless heading is different by this number (prevent constant tracking in the pc when travelling on highway)
    /// <summary>
    /// Speeds at or above 4 m/s count as moving; the heading then comes from the position rather
    /// than the compass.
    /// </summary>
    private const double SpeedMovingDelimiter = 4; //If we move faster than this number in mps, consider we are currently moving. 
    /// <summary>
    /// Below 0.25 m/s after moving, compass headings are considered again.
    /// </summary>
    private const double NotMovingEpsilon = 0.25; //If we have a speed smaller than this value in mps, consider we stopped moving for headings computations.

    private double _firstCompassHeadingAfterSlowingDown;
    private double _lastMapCameraHeading;
    private double _lastHeadingReading;
    private DeviceGeolocation _lastPositionReading;
    private double _lastSpeed;
    private bool _isCurrentlyMoving;
    private bool _shouldAnimatePosition = true;
    private IGeolocationService _geolocationService;
    private ICompassService _compassService;
    private ISignalProcessingService _signalProcessingService;
    private IToastMessageService _toastService;
    private MapCamera _lastMapCamera;
    private GeolocationMode _currentTrackingState;

    public ICommand MapCameraChangedCommand
    {
        get => (ICommand)GetValue(MapCameraChangedCommandProperty);
        set => SetValue(MapCameraChangedCommandProperty, value);
    }

    public GeolocationMode GeolocationMode
    {
        get => (GeolocationMode)GetValue(GeolocationModeProperty);
        set
        {
            // ChangeState runs before SetValue, and the camera is reset to north with no tilt when
            // following stops.
            if (value != GeolocationMode)
            {
                ChangeState(value);
                // When the user disable the follow mode, restore the compass
                if (value == GeolocationMode.NoTrackingUser)
                {
                    RestoreMapCamera();
                }

                SetValue(GeolocationModeProperty, value);
            }
        }
    }

    public Action<DeviceGeolocation> OnPositionUpdated => UpdateUserLocation;

    /// <summary>
    /// Listener settings: updates every 50 ms at most, with no distance threshold, and heading data
    /// requested.
    /// </summary>
    public int MinimumTimeBeforeUpdateInMS => 50;

    public int MinimumDistanceBeforeUpdateInMeters => 0;

    public bool NeedHeading => true;

    /// <summary>
    /// Changes state and stores the mode directly, without the camera restore done by the
    /// GeolocationMode setter.
    /// </summary>
    public void UserInteractionDisableGeolocation()
    {
        ChangeState(GeolocationMode.NoTrackingUser);
        SetValue(GeolocationModeProperty, GeolocationMode.NoTrackingUser);
    }

    protected override void OnAttachedTo(Microsoft.Maui.Controls.Maps.Map bindable)
    {
        base.OnAttachedTo(bindable);
        _geolocationService = this.GetService<IGeolocationService>();
        _compassService = this.GetService<ICompassService>();
        _signalProcessingService = this.GetService<ISignalProcessingService>();
        _toastService = this.GetService<IToastMessageService>();

        _compassService.NotSupportedExceptionHandler += CompassServiceOnNotSupportedExceptionHandler;
        _compassService.HeadingChanged += OnHeadingChanged;
        _geolocationService.GeolocationEnabledChanged += OnGeolocationEnabledChanged;

        // Listening waits for OnGeolocationEnabledChanged when location is unavailable or disabled
        // at attach.
        if (_geolocationService.IsAvailable && _geolocationService.IsEnabled)
        {
            _geolocationService.AddListener(this);
            // Microsoft.Maui.Controls.Maps.Map does not have native support to display users location, use MapUserLocationEffect 
            MapUserLocationEffect.SetIsEnabled(AssociatedObject, true);
        }
    }

    protected override void OnDetachingFrom(Microsoft.Maui.Controls.Maps.Map bindable)
    {
        // Resetting to no tracking first clears the motion state so a later attach starts fresh.
        ChangeState(GeolocationMode.NoTrackingUser);
        _geolocationService.RemoveListener(this);
        _compassService.HeadingChanged -= OnHeadingChanged;
        _compassService.NotSupportedExceptionHandler -= CompassServiceOnNotSupportedExceptionHandler;
        _geolocationService.GeolocationEnabledChanged -= OnGeolocationEnabledChanged;
        // Microsoft.Maui.Controls.Maps.Map does not have native support to display users location, use MapUserLocationEffect 
        MapUserLocationEffect.SetIsEnabled(AssociatedObject, false);
        base.OnDetachingFrom(bindable);
    }

    private bool _isTrackingUser =>
        _currentTrackingState == GeolocationMode.TrackingUser ||
        _currentTrackingState == GeolocationMode.TrackingUserWithHeading;

    private void OnGeolocationEnabledChanged(object sender, bool enabled)
    {
        if (enabled)
        {
            _geolocationService?.AddListener(this);
        }
        else
        {
            _geolocationService?.RemoveListener(this);
        }

        // Microsoft.Maui.Controls.Maps.Map does not have native support to display users location, use MapUserLocationEffect 
        MapUserLocationEffect.SetIsEnabled(AssociatedObject, enabled);
    }

    private void CompassServiceOnNotSupportedExceptionHandler(object sender, NotSupportedException e)
    {
        _toastService.DisplayLongToast(Lantedor.Resources.ResourcesProvider.GetString("STE_MESSAGE_ERROR_COMPASS_NOT_SUPPORTED"));
    }

    private void UpdateUserLocation(DeviceGeolocation position)
    {
        if (position == null)
            return;
        // The raw reading is kept before filtering so a later switch to TrackingUser can recenter
        // on it.
        _lastPositionReading = position;

        position = _signalProcessingService.GeolocationKalmanFiltering(position);
        MapUserLocationEffect.SetGeolocationPosition(AssociatedObject, position.ToGeoCoordinate());

        if (_isTrackingUser)
        {
            _lastSpeed = position.Speed;
            bool isMoving = _lastSpeed >= SpeedMovingDelimiter;

            // If we are moving faster than a given speed, lock the heading to the direction where we are going, even if the user turns the phone around
            if (isMoving)
            {
                _isCurrentlyMoving = true;
                _firstCompassHeadingAfterSlowingDown = 0;
            }

            // Without a movement-derived heading the previous camera's heading and tilt carry
            // over, or 0 for the first camera.
            var mapHeading = _lastMapCamera?.Heading ?? 0;
            var mapTilt = _lastMapCamera?.Tilt ?? 0;
            // Only emit position and heading when moving that fast 
            if (_currentTrackingState == GeolocationMode.TrackingUserWithHeading &&
                isMoving)
            {
                if (ShouldChangeHeading(position.Heading))
                {
                    mapHeading = position.Heading;
                    _lastMapCameraHeading = mapHeading;
                }

                mapTilt = PositionAndHeadingTilt;
            }

            var lastCamera = new MapCamera
            {
                Latitude = position.Latitude,
                Longitude = position.Longitude,
                Heading = mapHeading,
                Tilt = mapTilt,
                MaxZoomRadiusInMeters = MaximalDistanceRadiusInMetersWhenTrackingUser,
                Animated = _shouldAnimatePosition ||
                           _lastMapCamera?.Tilt == 0 && _currentTrackingState == GeolocationMode.TrackingUserWithHeading
            };
            // Later position updates jump without animation, which keeps 50 ms updates from
            // queueing animations.
            _shouldAnimatePosition = false;
            _lastMapCamera = lastCamera;
            MapCameraChangedCommand?.Execute(lastCamera);
        }
    }

    private void OnHeadingChanged(object sender, double heading)
    {
        _lastHeadingReading = heading;
        MapUserLocationEffect.SetHeading(AssociatedObject, heading);

        if (_currentTrackingState == GeolocationMode.TrackingUserWithHeading)
        {
            // Nothing to rotate until a position update has produced a camera.
            if (_lastMapCamera == null)
            {
                return;
            }

            // If we were not moving fast before, but we are almost stopped maybe because we are in car with a red light or stuck in traffic,
            // eventhough we stopped moving keep a heading at which we were going before
            if (_isCurrentlyMoving && _lastSpeed < NotMovingEpsilon)
            {
                // Capture initial heading after the user started to stop
                if (_firstCompassHeadingAfterSlowingDown == 0)
                {
                    _firstCompassHeadingAfterSlowingDown = heading;
                }

                // The car is probably stuck in traffic with 'slow' speed with button crazy active heading changes, freez heading only if big difference
                if (Math.Abs(_firstCompassHeadingAfterSlowingDown - heading) >= 45)
                {
                    _isCurrentlyMoving = false;
                }
            }

            //Still considered as driving, we dont want to frequently change headings
            if (_isCurrentlyMoving || !ShouldChangeHeading(heading))
            {
                return;
            }

            _lastMapCameraHeading = heading;
            // Animates when the camera goes from flat to tilted, or when nothing has animated
            // since tracking began.
            bool animated = _lastMapCamera.Tilt == 0 || _shouldAnimatePosition;
            var center = new MapCamera
            {
                Latitude = _lastMapCamera.Latitude,
                Longitude = _lastMapCamera.Longitude,
                Heading = heading,
                Tilt = PositionAndHeadingTilt,
                MaxZoomRadiusInMeters = MaximalDistanceRadiusInMetersWhenTrackingUser,
                Animated = animated
            };
            _lastMapCamera = center;
            MapCameraChangedCommand?.Execute(center);
        }
    }

    /// <summary>
    /// Differences do not wrap around north, so 359 against 1 counts as 358 and passes; a stored
    /// heading of 0 always allows a change.
    /// </summary>
    private bool ShouldChangeHeading(double heading)
    {
        // Do not change heading unless the heading is greater than the threashold (due to noisy sensor headings)
        return Math.Abs(_lastMapCameraHeading - heading) >= HeadingChangedThresholdInDegrees ||
               _lastMapCameraHeading == 0;
    }

    private void ChangeState(GeolocationMode userTrackingMode)
    {
        _currentTrackingState = userTrackingMode;
        switch (userTrackingMode)
        {
            case GeolocationMode.NoTrackingUser:
                _shouldAnimatePosition = true;
                _lastMapCameraHeading = 0;
                _lastSpeed = 0;
                _firstCompassHeadingAfterSlowingDown = 0;
                _isCurrentlyMoving = false;
                break;
            case GeolocationMode.TrackingUser:
                // Recenters at once on the last known position instead of waiting for the next
                // update; this does nothing when no position has arrived yet.
                UpdateUserLocation(_lastPositionReading);
                break;
            case GeolocationMode.TrackingUserWithHeading:
                // Applies the last compass reading at once, though nothing is shown until a camera
                // exists.
                OnHeadingChanged(this, _lastHeadingReading);
                break;
        }
    }

    private void RestoreMapCamera()
    {
        if (_lastMapCamera == null)
        {
            return;
        }

        var center = new MapCamera
        {
            Latitude = _lastMapCamera.Latitude,
            Longitude = _lastMapCamera.Longitude,
            Heading = 0,
            Tilt = 0,
            ZoomRadiusInMeters = 300,
            Animated = true,
            ApplyEvenIfAnimating = true
        };
        // Clearing the camera makes the next tracking session start with defaults and blocks
        // heading updates until a new position comes in.
        _lastMapCamera = null;
        MapCameraChangedCommand?.Execute(center);
    }

    private static void OnGeolocationModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var behavior = (MapGeolocationBehavior)bindable;
        var mode = (GeolocationMode)newValue;
        if (behavior._currentTrackingState == mode)
        {
            return;
        }

        behavior.ChangeState(mode);
        if (mode == GeolocationMode.NoTrackingUser)
        {
            behavior.RestoreMapCamera();
        }
    }

    T GetService<T>()
    {
        return Core.Container.InstanceResolver.Resolve<T>();
    }
}
