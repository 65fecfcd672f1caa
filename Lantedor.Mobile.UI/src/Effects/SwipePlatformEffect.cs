/*
 * Turns a horizontal finger swipe on an Android view into SwipedEventArgs passed to the command
 * from SwipeEffect. OnAttached subscribes to the native Touch event, and the handler records the
 * touch-down and touch-up points. SendSwipe compares those points against fixed distance
 * thresholds to pick left or right. OnDetached unsubscribes and tolerates a native view that is
 * already disposed.
 */
using System;
using Android.Views;
using Lantedor.Mobile.UI.Effects;
using Microsoft.Maui.Controls.Platform;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects
{
    public sealed class SwipePlatformEffect : PlatformEffect
    {
        private bool _attached;

        private double _startDistance;

        /// <summary>
        /// These are raw MotionEvent coordinates, not scaled by density. Horizontal travel must
        /// exceed 215 while vertical drift stays under 275.
        /// </summary>
        private const int minimumHorizontalDistanceForHorizontalSwipe = 215;
        private const int maximumVerticalDistanceForHorizontalSwipe = 275;

        private Point _origin;

        private ICommand _command;

        private View ComputingReferenceView => Container ?? _view;

        private View _view;

        private Point _swipeStart;
        private Point _swipeEnd;

        protected override void OnAttached()
        {
            if (!_attached)
            {
                _view = Control ?? Container;
                _command = SwipeEffect.GetSwipeUpdatedCommand(Element);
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

        private void OnTouch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.ActionMasked)
            {
                // finger down detected
                case MotionEventActions.Down:

                    _swipeStart = new Point(e.Event.GetX(), e.Event.GetY());

                    // Consuming Down is what keeps the native view sending the later Up event for
                    // the same gesture.
                    e.Handled = true;
                    break;

                // finger up detected
                case MotionEventActions.Up:

                    _swipeEnd = new Point(e.Event.GetX(), e.Event.GetY());

                    SendSwipe();

                    e.Handled = true;
                    break;
            }
        }

        private void SendSwipe()
        {
            // Example: start (500, 300) and end (200, 350) move 300 across and 50 down, so the
            // swipe passes; X decreased, so Left is sent.
            if (Math.Abs(_swipeStart.X - _swipeEnd.X) > minimumHorizontalDistanceForHorizontalSwipe && Math.Abs(_swipeStart.Y - _swipeEnd.Y) < maximumVerticalDistanceForHorizontalSwipe)
            {
                // The command is read again at send time, so a command bound after attachment is
                // the one executed.
                _command = SwipeEffect.GetSwipeUpdatedCommand(Element);
                if (_swipeStart.X > _swipeEnd.X)
                {
                    var swipedEventArgs = new Microsoft.Maui.Controls.SwipedEventArgs(null, Microsoft.Maui.SwipeDirection.Left);                    
                    _command.Execute(swipedEventArgs);
                }
                else
                {
                    var swipedEventArgs = new Microsoft.Maui.Controls.SwipedEventArgs(null, Microsoft.Maui.SwipeDirection.Right);
                    _command.Execute(swipedEventArgs);
                }
            }
        }
    }
}
