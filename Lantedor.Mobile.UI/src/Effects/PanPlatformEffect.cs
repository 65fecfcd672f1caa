/*
 * Turns raw Android touch events on the attached view into pan updates for a command read from the
 * element. The first single-finger move starts the pan and records its origin. Each later
 * single-finger move sends the offset from that origin, and lifting or cancelling a finger ends
 * the pan. The command is read again on every element property change while attached.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects;

//
// Pan Effect
//
public class PanPlatformEffect : PlatformEffect
{
    private bool _attached;
    private bool _panStarted;
    private Context _context;
    private Point _origin;
    private ICommand _command;
    private Android.Views.View _view;

    /// <summary>
    /// Container is used when present, so the translation and scale in the coordinate formula come
    /// from the outer wrapper rather than the control.
    /// </summary>
    private Android.Views.View ComputingReferenceView => Container ?? _view;

    protected override void OnAttached()
    {
        if (!_attached)
        {
            _view = Control ?? Container;
            _command = PanEffect.GetPanUpdatedCommand(Element);
            _context = _view.Context;
            _view.Touch += OnTouch;

            _attached = true;
        }
    }

    protected override void OnDetached()
    {
        if (_attached)
        {
            _command = null;
            _context = null;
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
        {
            _command = PanEffect.GetPanUpdatedCommand(Element);
        }
    }

    void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
    {
        // Pixels are divided by density to get device-independent units; e.g. GetX 300 with no
        // translation at density 2 gives 150.
        var fingerCoords = new Point((e.Event.GetX() + ComputingReferenceView.TranslationX / ComputingReferenceView.ScaleX) / _context.Resources.DisplayMetrics.Density,
                                     (e.Event.GetY() + ComputingReferenceView.TranslationY / ComputingReferenceView.ScaleY) / _context.Resources.DisplayMetrics.Density);

        switch (e.Event.ActionMasked)
        {
            case MotionEventActions.Down:
                // Claiming the down event is what makes Android keep delivering the following move
                // and up events to this listener.
                e.Handled = true;
                break;

            case MotionEventActions.Move:
                // Moves with two or more fingers are ignored and left unhandled, so they never
                // start or continue a pan.
                if (e.Event.PointerCount == 1)
                {
                    if (!_panStarted)
                    {
                        _panStarted = true;
                        OnPanBegin(fingerCoords);
                    }
                    else
                    {
                        OnPan(fingerCoords);
                    }
                    e.Handled = true;
                }
                break;

            case MotionEventActions.Up:
            case MotionEventActions.Cancel:
            case MotionEventActions.Outside:
            case MotionEventActions.PointerUp:
                // A pointer lifting during a multi-finger gesture also ends the pan.
                OnPanEnd();

                break;
        }
    }

    private void OnPan(Point fingerCoords)
    {
        // Distance is measured from the first move, not from the down point; e.g. origin (100,50)
        // and finger (130,40) send 30 and -10.
        var distanceX = fingerCoords.X - _origin.X;
        var distanceY = fingerCoords.Y - _origin.Y;

        _command.Execute(new PanUpdatedEventArgs(GestureStatus.Running, 0, distanceX, distanceY));
    }

    private void OnPanBegin(Point fingerCoords)
    {
        _origin = fingerCoords;

        _command.Execute(new PanUpdatedEventArgs(GestureStatus.Started, 0));
    }

    private void OnPanEnd()
    {
        if (_panStarted)
        {
            // Completed is sent once per started pan. Clearing the flag lets the next
            // single-finger move start a new pan.
            _command.Execute(new PanUpdatedEventArgs(GestureStatus.Completed, 0));
            _panStarted = false;
        }
    }
}
