using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using Lantedor.Mobile.Core.Extensions;

namespace Lantedor.Mobile.UI.Effects;

/// <summary>
/// Drives the native Google map camera from the shared MapCamera value and reports the visible span
/// back to the element after each camera change.
/// </summary>
public class MapCameraPlatformEffect : PlatformEffect
{
    // This determines the shortest duration of the map animation (without any added time)
    private const int MinimalAnimationTimeInMS = 50;
    // This determines the time added to the animation duration for every unit computed by the animation strategy
    private const int TimeAdjustementFactor = 200;
    // This defines the width reference in meters used to compute the zoom level based from the
    // map width and the MaxZoomRadiusInMeters/ZoomRadiusInMeters given in the command.
    private const int ZoomAdjustementWidthReference = 40075004;

    private GoogleMap _map;
    private MapView _mapView;
    // This variable is used to temporary block zoom in/out event until the
    // current animation is finished. This prevent the animation to never ends.
    private bool _isAnimatingCamera;
    // This is really just used to compute the map span under android. MAUI API can't compute it yet.
    private CameraPosition _lastPosition;
    private Projection _lastProjection;

    private MapCamera _mapCameraToApplyWhenMapWillBeReady;

    protected override void OnAttached()
    {
        // The map view may be exposed either as the control or as the container, so both are
        // tried; any other view leaves this null and the effect stays inert.
        _mapView = (Control ?? Container) as MapView;
        // Publish a span right away so bindings have a value before the native map is ready; until
        // then it comes from the MAUI VisibleRegion.
        MapCameraEffect.SetMapSpan(Element, GetNativeMapSpan());

        Device.BeginInvokeOnMainThread(() =>
        {
            try
            {
                // The map arrives asynchronously, so a camera requested before this point is kept
                // and applied here.
                _mapView?.GetMapAsync(new OnMapReadyCallback { MapReady = map =>
                {
                    _map = map;
                    _map.CameraChange += OnMapCameraChange;

                    if (_mapCameraToApplyWhenMapWillBeReady is not null)
                        ApplyMapCamera(_mapCameraToApplyWhenMapWillBeReady);
                }});
            }
            catch (Exception)
            {
            }
        });
    }

    private void OnMapCameraChange(object sender, GoogleMap.CameraChangeEventArgs cameraChangeArgs)
    {
        // Position and projection are cached because the span is computed from the last camera
        // change rather than the live map.
        _lastPosition = cameraChangeArgs.Position;
        _lastProjection = _map?.Projection;

        MapCameraEffect.SetMapSpan(Element, GetNativeMapSpan());

        // Runs on every camera change, not only at the end of an animation started here, and
        // does nothing when no command is set.
        MapCameraEffect.GetOnCameraAnimationMovementDone(Element)?.Execute(null);
    }

    protected override void OnDetached()
    {
        _mapCameraToApplyWhenMapWillBeReady = null;

        MapCameraEffect.SetMapSpan(Element, null);
        _lastPosition = null;

        if (_map is not null)
        {
            _map.CameraChange -= OnMapCameraChange;
        }

        _mapView = null;
        _map = null;
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnElementPropertyChanged(args);

        if (args.PropertyName == MapCameraEffect.MapCameraProperty.PropertyName)
        {
            OnMapCameraChanged(MapCameraEffect.GetMapCamera(Element));
        }
    }

    private Microsoft.Maui.Maps.MapSpan GetNativeMapSpan()
    {
        // Falls back to the MAUI region until a camera change has supplied both a position and a
        // projection.
        if (_lastPosition is null || _map is null || _lastProjection is null)
        {
            return (Element as Microsoft.Maui.Controls.Maps.Map).VisibleRegion;
        }
        else
        {
            var width = Control.Width;
            var height = Control.Height;

            var topLeft = _lastProjection.FromScreenLocation(new Android.Graphics.Point(0, 0));
            var topRight = _lastProjection.FromScreenLocation(new Android.Graphics.Point(width, 0));
            var bottomLeft = _lastProjection.FromScreenLocation(new Android.Graphics.Point(0, height));
            var bottomRight = _lastProjection.FromScreenLocation(new Android.Graphics.Point(width, height));

            // Taking the larger of the two diagonals keeps the span covering the whole screen when
            // the map is rotated or tilted.
            var halfDiagLatitude = Math.Max(Math.Abs(topLeft.Latitude - bottomRight.Latitude), Math.Abs(topRight.Latitude - bottomLeft.Latitude));
            var halfDiagLongitude = Math.Max(Math.Abs(topLeft.Longitude - bottomRight.Longitude), Math.Abs(topRight.Longitude - bottomLeft.Longitude));

            var location = new Microsoft.Maui.Devices.Sensors.Location(_lastPosition.Target.Latitude, _lastPosition.Target.Longitude);

            return new Microsoft.Maui.Maps.MapSpan(location, halfDiagLatitude, halfDiagLongitude);
        }
    }

    private void ApplyMapCamera(MapCamera mapCamera)
    {
        // Clear any pending camera first so a camera applied now is never replayed later by the
        // map-ready callback.
        _mapCameraToApplyWhenMapWillBeReady = null;

        var latitude = mapCamera.Latitude;
        var longitude = mapCamera.Longitude;
        LatLng target = new LatLng(latitude, longitude);

        // With neither radius set, the current zoom is kept.
        var finalZoom = _map.CameraPosition.Zoom; // default to no zoom
        // MaxZoomRadiusInMeters only zooms in: the computed level is used only if it is closer
        // than the current one. It takes priority over ZoomRadiusInMeters.
        if (mapCamera.MaxZoomRadiusInMeters != 0)
        {
            var maxZoom = ConvertZoomLevel(latitude, mapCamera.MaxZoomRadiusInMeters);
            if (maxZoom > _map.CameraPosition.Zoom)
                finalZoom = maxZoom;
        }
        else if (mapCamera.ZoomRadiusInMeters != 0)
        {
            finalZoom = ConvertZoomLevel(latitude, mapCamera.ZoomRadiusInMeters);
        }

        CameraPosition cameraPosition = new CameraPosition.Builder()
            .Target(target)
            .Tilt((float)mapCamera.Tilt)
            .Zoom((float)finalZoom)
            .Bearing((float)mapCamera.Heading)
            .Build();

        var cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);

        Device.BeginInvokeOnMainThread(() =>
        {
            try
            {
                // Don't try to animate while there is another animation already in progress.
                if (_isAnimatingCamera && !mapCamera.ApplyEvenIfAnimating)
                {
                    return;
                }

                if (mapCamera.Animated)
                {
                    _isAnimatingCamera = true;
                    // Calculate the time the animation will take. Basically, it takes more time
                    // for longer distance
                    float[] results = new float[3];
                    // results[0] receives the distance in meters between the requested target and
                    // the current target.
                    Android.Locations.Location.DistanceBetween(latitude, longitude, _map.CameraPosition.Target.Latitude, _map.CameraPosition.Target.Longitude, results);
                    var distance = results[0];
                    // Each factor is compressed with a natural log so long moves don't take
                    // proportionally long, e.g. a 10 km move gives (int)ln(1001) = 6, i.e. 6 * 200
                    // + 50 = 1250 ms.
                    var animationFromMoveDistance = (int)Math.Log(1 + distance / 10d, Math.E);
                    var distanceTilt = Math.Abs(mapCamera.Tilt - _map.CameraPosition.Tilt);
                    var animationFromTilt = (int)Math.Log(1 + distanceTilt / 3d, Math.E);
                    var distanceZoom = Math.Abs(cameraPosition.Zoom - _map.CameraPosition.Zoom);
                    // A log function with increasing power is used to have the animation length increases
                    // less as zoom level increases
                    var animationFromZoom = Math.Log(1 + 2 * distanceZoom, Math.E);
                    var maxAnimation = Math.Max(animationFromMoveDistance, (Math.Max(animationFromTilt, animationFromZoom)));
                    var animationTimeInMS = TimeAdjustementFactor * maxAnimation + MinimalAnimationTimeInMS;
                    // The listener clears the flag on both finish and cancel, so an interrupted
                    // animation never blocks later ones.
                    _map.AnimateCamera(cameraUpdate, (int)(animationTimeInMS), new MapAnimationListener
                    {
                        Finished = () =>
                        {
                            _isAnimatingCamera = false;
                        }
                    });
                }
                else
                {
                    _map.MoveCamera(cameraUpdate);
                }
            }
            catch (Exception)
            {
            }
        });
    }

    private void OnMapCameraChanged(MapCamera mapCamera)
    {
        if (_map is null)
        {
            _mapCameraToApplyWhenMapWillBeReady = mapCamera;
        }
        else
            ApplyMapCamera(mapCamera);
    }

    /// <summary>
    /// Returns a Google Maps zoom level (log2 of the scale) for a radius in meters around the given
    /// latitude, based on the smaller side of the view in dp.
    /// </summary>
    private double ConvertZoomLevel(double latitude, int zoomRadiusInMeters)
    {
        // Convert the distance diameter in meters to its value in pixels
        var displayMetrics = _mapView.Context.Resources.DisplayMetrics;
        var screenSizePixels = Math.Min(_mapView.Width, _mapView.Height) / displayMetrics.Density;
        // This is the cosine of the latitude, not an angle in radians; it shrinks the
        // meters-per-pixel reference toward the poles.
        var radianLat = Math.Cos(Math.PI * latitude / 180);
        // 256 is the tile size in dp at zoom 0; the radius is doubled to get a diameter. A zero
        // radius is excluded by the callers.
        var pixelsPerMeter = ZoomAdjustementWidthReference * screenSizePixels * radianLat / (zoomRadiusInMeters * 256d * 2);

        var finalZoom = Math.Log(pixelsPerMeter, 2);

        return finalZoom;
    }
}

/// <summary>
/// One-shot callback: it disposes itself after delivering the map, which also drops the MapReady
/// delegate.
/// </summary>
class OnMapReadyCallback : Java.Lang.Object, IOnMapReadyCallback
{
    public Action<GoogleMap> MapReady { get; set; }

    public void OnMapReady(GoogleMap googleMap)
    {
        MapReady?.Invoke(googleMap);
        Dispose();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            MapReady = null;
        }
        base.Dispose(disposing);
    }
}

/// <summary>
/// Cancel and finish both report completion, because the caller only needs to know the animation is
/// over.
/// </summary>
class MapAnimationListener : Java.Lang.Object, GoogleMap.ICancelableCallback
{
    public Action Finished { get; set; }

    public void OnCancel()
    {
        Finished?.Invoke();
    }

    public void OnFinish()
    {
        Finished?.Invoke();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Finished = null;
        }
        base.Dispose(disposing);
    }
}
