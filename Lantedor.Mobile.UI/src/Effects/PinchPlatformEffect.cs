/*
 * Converts two-finger touch moves on the attached view into pinch updates for a command read from
 * the element. The first two-finger move records the normalised midpoint and the finger distance
 * and sends Started. Later two-finger moves send Running with the current distance divided by the
 * starting one. An up, cancel or pointer-up sends Completed once, and the command is read again on
 * each element property change while attached.
 */
using Android.Views;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.UI.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects;

//
// Pinch Effect
//
public class PinchPlatformEffect : PlatformEffect
{
    private bool _attached;
    private bool _pinchStarted;
    private double _startDistance;
    private Point _origin;
    private ICommand _command;
    private Android.Views.View _view;

    private Android.Views.View ComputingReferenceView => Container ?? _view;

    protected override void OnAttached()
    {
        if (!_attached)
        {
            _view = Control ?? Container;
            _command = PinchEffect.GetPinchUpdatedCommand(Element);
            _view.Touch += OnTouch;

            _attached = true;
        }
    }

    protected override void OnDetached()
    {
        if (_attached)
        {
            _command = null;
            try
            {
                _view.Touch -= OnTouch;
            }
            catch (ObjectDisposedException)
            {
            }

            _attached = false;
        }
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnElementPropertyChanged(args);
        if (_attached)
            _command = PinchEffect.GetPinchUpdatedCommand(Element);
    }

    private void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
    {
        switch (e.Event.ActionMasked)
        {
            //First down
            case MotionEventActions.Down:
                e.Handled = true;
                break;

            // One or more fingers are moving
            case MotionEventActions.Move:
                // Only moves with exactly two pointers count. GetX() with no index reads the first
                // pointer and GetX(1) the second, both in raw pixels.
                if (e.Event.PointerCount == 2)
                {
                    var touchPoint1 = new Point(e.Event.GetX(), e.Event.GetY());
                    var touchPoint2 = new Point(e.Event.GetX(1), e.Event.GetY(1));

                    if (!_pinchStarted)
                    {
                        _pinchStarted = true;
                        OnScaleBegin(touchPoint1, touchPoint2);
                    }
                    else
                        OnScale(touchPoint1, touchPoint2);
                    e.Handled = true;
                }

                break;

            // All fingers are up
            case MotionEventActions.Up:
            case MotionEventActions.Cancel:
            // PointerUp ends the pinch as soon as either finger lifts, even if the other stays
            // down.
            case MotionEventActions.PointerUp:
                OnScaleEnd();
                break;
        }
    }

    private void OnScale(Point firstPointerCoords, Point secondPointerCoords)
    {
        var distance = secondPointerCoords.ShortestDistanceToOtherPoint(firstPointerCoords);
        // Scale is relative to the start of this pinch and does not accumulate across pinches;
        // e.g. fingers 200 px apart at start and 300 px now give 1.5.
        var scale = distance / _startDistance;

        _command.Execute(new PinchGestureUpdatedEventArgs(GestureStatus.Running, scale, _origin));
    }

    private void OnScaleBegin(Point firstPointerCoords, Point secondPointerCoords)
    {
        // The midpoint is divided by the reference view's size, so the origin is a fraction of the
        // view; e.g. midpoint (150,400) in a 300x800 view gives (0.5,0.5).
        var xOffset = (firstPointerCoords.X + secondPointerCoords.X) / 2;
        var yOffset = (firstPointerCoords.Y + secondPointerCoords.Y) / 2;
        xOffset /= ComputingReferenceView.Width;
        yOffset /= ComputingReferenceView.Height;

        _origin = new Point(xOffset, yOffset);
        _startDistance = secondPointerCoords.ShortestDistanceToOtherPoint(firstPointerCoords);

        // Started reports the reference view's current horizontal scale rather than 1. Running
        // values are ratios to the starting distance.
        _command.Execute(new PinchGestureUpdatedEventArgs(GestureStatus.Started, ComputingReferenceView.ScaleX, _origin));
    }

    private void OnScaleEnd()
    {
        if (_pinchStarted)
        {
            // Completed goes out once per started pinch. Clearing the flag lets the next
            // two-finger move begin a new pinch.
            _command.Execute(new PinchGestureUpdatedEventArgs(GestureStatus.Completed));
            _pinchStarted = false;
        }
    }
}
