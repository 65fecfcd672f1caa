/*
 * Draws and moves one user-location marker on an Android Google map, driven by the element's
 * position and heading properties. OnAttached requests the map asynchronously and subscribes to a
 * cleared event. Until the map arrives, position updates are dropped. The first position creates
 * the marker, later ones move it, a heading rotates it, and the cleared event re-adds it at the
 * last stored position. OnDetached unsubscribes and removes the marker.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using Lantedor.Mobile.Core.Container;
using Lantedor.Client;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.UI.Effects;

public class MapUserLocationPlatformEffect : PlatformEffect
{
    private GoogleMap _map;
    private MapView _mapView;
    private GeoCoordinate _lastPosition;
    private MapUserLocationClearedEvent _mapUserLocationClearedEvent;
    private Marker _userMarker;
    private IEventAggregator _eventAggregator;

    protected override void OnAttached()
    {
        _mapView = (Control ?? Container) as MapView;

        // The map request is posted to the main thread. Its callback only stores the map, so
        // nothing is drawn until a position change arrives after it.
        Device.BeginInvokeOnMainThread(() =>
        {
            try
            {
                _mapView?.GetMapAsync(new OnMapReadyCallback { MapReady = map =>
                {
                    _map = map;
                }});
            }
            catch (Exception)
            {
            }
        });

        _eventAggregator = GetService<IEventAggregator>();
        _mapUserLocationClearedEvent = _eventAggregator.GetEvent<MapUserLocationClearedEvent>();
        // UIThread delivery keeps the handler's marker removal and re-adding on the thread that
        // owns the map.
        _mapUserLocationClearedEvent.Subscribe(OnMapUserLocationClearedEvent, EventThreadOption.UIThread);
    }

    protected override void OnDetached()
    {
        _mapUserLocationClearedEvent?.Unsubscribe();
        _mapUserLocationClearedEvent = null;

        _userMarker?.Remove();

        _mapView = null;
        _userMarker = null;
        _map = null;
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnElementPropertyChanged(args);

        if (args.PropertyName == MapUserLocationEffect.GeolocationPositionProperty.PropertyName)
        {
            OnGeolocationPositionChanged(MapUserLocationEffect.GetGeolocationPosition(Element));
        }

        if (args.PropertyName == MapUserLocationEffect.HeadingProperty.PropertyName)
        {
            OnHeadingChanged(MapUserLocationEffect.GetHeading(Element));
        }
    }

    private void OnMapUserLocationClearedEvent()
    {
        // Acts only when the effect is enabled and a marker already exists. The marker is
        // replaced, not moved, at the last stored position, and no rotation is set on the new one.
        if (MapUserLocationEffect.GetIsEnabled(Element) && _userMarker is not null)
        {
            _userMarker.Remove();
            // Anchor 0.5, 0.8 puts the map point at the horizontal centre of the icon and 80% of
            // the way down it. Flat keeps the icon lying on the map surface.
            var markerOptions = new MarkerOptions()
                .SetPosition(new LatLng(_lastPosition.Latitude, _lastPosition.Longitude))
                .Flat(true)
                .Anchor(0.5f, 0.8f)
                .SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_user_dot));

            _userMarker = _map.AddMarker(markerOptions);
        }
    }

    private void OnHeadingChanged(double heading)
    {
        // A heading that arrives before the map or before a first position is dropped, not kept
        // for later.
        if (_map is null || _lastPosition == null)
        {
            return;
        }
        else if (_userMarker is not null)
        {
            _userMarker.Rotation = (float)heading;
        }
    }

    private void OnGeolocationPositionChanged(GeoCoordinate position)
    {
        // Positions received before the map is ready are neither drawn nor stored in
        // _lastPosition.
        if (_map is null)
        {
            return;
        }

        _lastPosition = position;

        if (_userMarker is null)
        {
            var markerOptions = new MarkerOptions()
                .SetPosition(new LatLng(position.Latitude, position.Longitude))
                .Flat(true)
                .Anchor(0.5f, 0.8f)
                .SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_user_dot));

            _userMarker = _map.AddMarker(markerOptions);
        }
        else
        {
            _userMarker.Position = new LatLng(position.Latitude, position.Longitude);
        }
    }
    private T GetService<T>()
    {
        return InstanceResolver.Resolve<T>();
    }
}
