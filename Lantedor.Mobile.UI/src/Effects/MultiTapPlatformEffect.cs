using Android.Content;
using Android.Views;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.UI.Extensions;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects;

//
// MultiTap Effect
//
public sealed class MultiTapPlatformEffect : PlatformEffect
{
    bool _attached;
    bool _hasLongPressed;
    bool _confirmSingleTap;
    int _numberOfTap;
    int _numberOfMoveEventSinceLastDown;
    double _totalMoveBetweenLastDownAndUp;
    Point _origin;
    Point _lastTouchCoordinates;
    Point _previousMoveCoordinates;
    Android.Views.View _view;
    Context _context;
    Debouncer _doubleTapDebouncer;
    Debouncer _longPressDebouncer;
    
    // Set the time interval to consider as a long press event
    const int TIME_FOR_LONGPRESS_MS = 350;
    const int TIME_FOR_DOUBLETAP_MS = 300;

    /// <summary>
    /// Path length in dp; the distance travelled across all moves is summed, so jitter also counts
    /// toward it.
    /// </summary>
    const int TOTAL_MOVE_THRESHOLD = 5; // measured in device-independent pixels
    const int DOUBLE_TAP_DISTANCE_THRESHOLD = 40;
    /// <summary>
    /// The long-press timer starts on the 5th move event rather than on down, and the press only
    /// fires once at least 10 moves have happened by then.
    /// </summary>
    const int MOVE_EVENT_FOR_LONGPRESS_TRIGGER = 5;
    const int MOVE_EVENT_FOR_LONGPRESS_VALID = 10;

    protected override void OnAttached()
    {
        if (!_attached)
        {
            _view = Control ?? Container;
            _context = _view.Context;
            _view.Touch += OnTouch;

            // The debouncers are built here and disposed on detach; OnAttached is guarded so
            // re-attaching does not create them twice.
            _longPressDebouncer = new Debouncer(true, OnLongPress, TIME_FOR_LONGPRESS_MS, 500);
            _doubleTapDebouncer = new Debouncer(true, ConfirmSingleTap, TIME_FOR_DOUBLETAP_MS, TIME_FOR_LONGPRESS_MS);
            
            _confirmSingleTap = MultiTapEffect.GetConfirmSingleTap(Element);
            _attached = true;
        }
    }

    protected override void OnDetached()
    {
        if (_attached)
        {
            try
            {
                _view.Touch -= OnTouch;
            }
            catch (ObjectDisposedException)
            {
            }

            _longPressDebouncer?.Dispose();
            _longPressDebouncer = null;

            _doubleTapDebouncer?.Dispose();
            _doubleTapDebouncer = null;
            
            _context = null;
            _attached = false;
        }
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnElementPropertyChanged(args);

        if (args.PropertyName == MultiTapEffect.ConfirmSingleTapProperty.PropertyName)
        {
            _confirmSingleTap = MultiTapEffect.GetConfirmSingleTap(Element);
        }
    }

    void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
    {
        // Coordinates are converted to dp so the thresholds do not depend on screen density.
        _lastTouchCoordinates = new Point(
            e.Event.GetX() / _context.Resources.DisplayMetrics.Density,
            e.Event.GetY() / _context.Resources.DisplayMetrics.Density);

        switch (e.Event.ActionMasked)
        {
            // First finger touched
            case MotionEventActions.Down:
                e.Handled = true;
                _hasLongPressed = false;
                _numberOfMoveEventSinceLastDown = 0;
                _totalMoveBetweenLastDownAndUp = 0;
                _previousMoveCoordinates = _lastTouchCoordinates;

                _longPressDebouncer?.Cancel();

                // Only the first down of a sequence records the origin; the second down of a
                // double tap keeps the first one, so the distance check compares the two taps.
                if (_numberOfTap == 0)
                {
                    InitialTouch();
                }

                _numberOfTap++;

                break;

            // A touch has started with another finger while another finger is still touching the screen
            case MotionEventActions.PointerDown:
                // A second finger turns the gesture into something other than a tap, so all
                // pending tap state is dropped.
                OnTouchCanceled();
                break;

            // One or several Fingers are moving
            case MotionEventActions.Move:
                
                _numberOfMoveEventSinceLastDown++;

                // Detect long press with this point in order to not perform action on Tap is up later 
                if(_numberOfMoveEventSinceLastDown == MOVE_EVENT_FOR_LONGPRESS_TRIGGER)
                {
                    _longPressDebouncer?.Trigger();
                }

                // Cancel tap and double tap if user moves too much
                _totalMoveBetweenLastDownAndUp += _lastTouchCoordinates.ShortestDistanceToOtherPoint(_previousMoveCoordinates);
                
                _previousMoveCoordinates = _lastTouchCoordinates;

                if (_totalMoveBetweenLastDownAndUp > TOTAL_MOVE_THRESHOLD)
                {
                    OnTouchCanceled();
                }

                break;

            // The touch has ended gracefully : all fingers are up
            case MotionEventActions.Up:
                _numberOfMoveEventSinceLastDown = 0;
                _longPressDebouncer?.Cancel();

                if (!_hasLongPressed)
                {
                    // Directly trigger tap action if there is no double tap and we don't need to confirm it
                    if (!_confirmSingleTap && _numberOfTap == 1)
                    {
                        e.Handled = OnTap();
                        _numberOfTap = 0;
                    }
                    // Trigger double tap action immediately if it occurs instead of waiting for the debouncer
                    else if (_numberOfTap == 2)
                    {
                        e.Handled = OnDoubleTap();
                        _numberOfTap = 0;
                    }
                    // Start the debouncer to wait for a potential second "up" event. Else it will trigger Tap
                    else
                    {
                        // Handled is false here so the up event stays available to other handlers
                        // while the tap is still undecided.
                        _doubleTapDebouncer.Trigger();
                        e.Handled = false;
                    }
                }
                else
                {
                    e.Handled = false;
                    _numberOfTap = 0;
                }


                break;

            // Occurs if a touch is interrupted by an external event
            case MotionEventActions.Cancel:
                System.Diagnostics.Debug.WriteLine("Cancel");
                OnTouchCanceled();
                break;
        }
    }

    
    private void InitialTouch()
    {
        _origin = _lastTouchCoordinates;
        _doubleTapDebouncer?.Cancel();
    }

    private void OnTouchCanceled()
    {
        _numberOfTap = 0;
        _numberOfMoveEventSinceLastDown = 0;
        _doubleTapDebouncer?.Cancel();
        _longPressDebouncer?.Cancel();
    }

    private bool IsTouchOutsideMoveThreshold(double threshold)
    {
        return Math.Abs(_lastTouchCoordinates.X - _origin.X) > threshold ||
               Math.Abs(_lastTouchCoordinates.Y - _origin.Y) > threshold;
    }

    private bool OnTap()
    {
        // Help to solve issue with long press that occurs simultaneously to a Tap if double tap is not used
        _longPressDebouncer?.Cancel();

        var command = MultiTapEffect.GetSingleTapCommand(Element);
        return ExecuteCommand(command);
    }

    private bool OnDoubleTap()
    {
        _longPressDebouncer?.Cancel();
        _doubleTapDebouncer?.Cancel();

        // The threshold is divided by the view scale so a zoomed view still needs the same
        // on-screen closeness.
        if (!IsTouchOutsideMoveThreshold(DOUBLE_TAP_DISTANCE_THRESHOLD / _view.ScaleX))
        {
            var command = MultiTapEffect.GetDoubleTapCommand(Element);
            return ExecuteCommand(command);
        }
        return false;
    }

    /// <summary>
    /// Debouncer callback; it posts to the main thread because the commands update the UI. The
    /// counter is reset right away, before the posted action runs.
    /// </summary>
    private void ConfirmSingleTap()
    {
        if (_numberOfTap == 1)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    OnTap();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                }
            });
        }
        else if (_numberOfTap == 2)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    OnDoubleTap();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                }
            });
        }

        _numberOfTap = 0;
    }

    private void OnLongPress()
    {
        // Set before the checks so that the following up never produces a tap, even when the long
        // press is rejected.
        _hasLongPressed = true;

        // Long press requires touch finger maintain by user but not moving
        if (!IsTouchOutsideMoveThreshold(TOTAL_MOVE_THRESHOLD) && _numberOfTap == 1)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Require enough move events before triggering the long press
                    if (_numberOfMoveEventSinceLastDown < MOVE_EVENT_FOR_LONGPRESS_VALID)
                        return;
                    
                    var command = MultiTapEffect.GetLongPressCommand(Element);
                    ExecuteCommand(command);
                                        
                    // The counter is reset here when the press was accepted; a rejected press
                    // is cleared on the following up.
                    _numberOfTap = 0;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                }
            });
        }
    }

    private bool ExecuteCommand(System.Windows.Input.ICommand command)
    {
        if (command is null)
        {
            return false;
        }

        var parameter = new TouchArgs(_origin);

        if (!command.CanExecute(parameter))
        {
            return false;
        }

        command.Execute(parameter);
        return true;

    }
}
