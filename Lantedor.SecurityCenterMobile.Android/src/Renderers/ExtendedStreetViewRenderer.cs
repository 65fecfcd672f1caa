/*
 * Shows a Google Maps Street View panorama for an ExtendedStreetView element and keeps its
 * position in step with the element's Location. When an element is attached, the renderer builds
 * the native view once, hands it the shared saved bundle, starts its lifecycle by hand and asks
 * for the panorama asynchronously. The ready callback stores the panorama, turns on its gestures
 * and applies the current location. Later LocationChanged events apply the position again, but
 * they have no effect until the panorama has arrived.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Lantedor.Mobile.Windows.Controls.Extended;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Handlers.Compatibility;

namespace Lantedor.SecurityCenterMobile.Android.Renderers;
internal sealed class ExtendedStreetViewRenderer : ViewRenderer<ExtendedStreetView, StreetViewPanoramaView>, IOnStreetViewPanoramaReadyCallback
{
    private StreetViewPanorama _panorama;

    /// <summary>
    /// Write-only and shared by every instance. It is read only when a native control is created,
    /// so it must be assigned before an element is attached to reach OnCreate; otherwise null is
    /// passed.
    /// </summary>
    internal static Bundle Bundle
    {
        set => s_bundle = value;
    }

    static Bundle s_bundle;

    public ExtendedStreetViewRenderer(Context context)
        : base(context)
    {
    }

    /// <summary>
    /// Runs when the request made in CreateNativeControl completes. Until then _panorama is null
    /// and UpdatePosition skips, so calling it here applies any location that was set earlier.
    /// </summary>
    public void OnStreetViewPanoramaReady(StreetViewPanorama panorama)
    {
        _panorama = panorama;
        panorama.UserNavigationEnabled = true;
        panorama.StreetNamesEnabled = true;
        panorama.PanningGesturesEnabled = true;
        panorama.ZoomGesturesEnabled = true;
        UpdatePosition();
    }

    protected override StreetViewPanoramaView CreateNativeControl()
    {
        var nativeControl = new StreetViewPanoramaView(Context);
        nativeControl.GetStreetViewPanoramaAsync(this);

        return nativeControl;
    }

    /// <summary>
    /// Returns null when there is no element or no location, so callers leave the panorama where it
    /// is. For example, a location of (45.5, -73.6) becomes LatLng(45.5, -73.6).
    /// </summary>
    private LatLng GetDesiredPosition()
    {
        LatLng pos = null;

        var location = this.Element?.Location;
        if (location != null)
        {
            pos = new LatLng(location.Latitude, location.Longitude);
        }

        return pos;
    }

    protected override void OnElementChanged(ElementChangedEventArgs<ExtendedStreetView> e)
    {
        base.OnElementChanged(e);

        // Without this, location changes on an element that was replaced would still move this
        // panorama.
        if (e.OldElement != null)
        {
            e.OldElement.LocationChanged -= OnLocationChanged;
        }

        if (e.NewElement != null)
        {

            // The native view is made only once and is reused when another element replaces the
            // current one.
            if (Control == null)
            {
                var nativeControl = CreateNativeControl();
                nativeControl.OnCreate(s_bundle);
                // The view gets OnCreate and OnResume here by hand, since nothing else passes it
                // those lifecycle calls in this renderer.
                nativeControl.OnResume();
                SetNativeControl(nativeControl);
            }

            e.NewElement.LocationChanged += OnLocationChanged;
        }
    }

    private void UpdatePosition()
    {
        var pos = GetDesiredPosition();
        if (pos != null)
        {
            _panorama?.SetPosition(pos);
        }
    }

    private void OnLocationChanged(object sender, System.EventArgs e)
    {
        UpdatePosition();
    }

    /// <summary>
    /// Pausing and then destroying undoes, in reverse order, the OnCreate and OnResume calls made
    /// by hand in OnElementChanged.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && Control != null)
        {
            Control.OnPause();
            Control.OnDestroy();
        }

        base.Dispose(disposing);
    }
}
