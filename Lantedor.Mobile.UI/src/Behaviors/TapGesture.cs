/*
 * Provides attached properties that make a view run a command when tapped by adding a
 * TapGestureRecognizer, optionally with a TappedAnimationBehavior. Setting Command removes the
 * recognizer bound to the previous command, along with the animation behavior. It then adds a
 * recognizer for the new command with the current CommandParameter. A later CommandParameter
 * change updates the recognizer found by the current command. Animated, true by default, adds or
 * removes the animation behavior directly, and only View instances are affected.
 */
using System.Linq;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Behaviors
{
    public static class TapGesture
    {
        #region Animated
        public static bool GetAnimated(BindableObject view)
        {
            return (bool)view.GetValue(AnimatedProperty);
        }
        public static void SetAnimated(BindableObject view, bool value)
        {
            view.SetValue(AnimatedProperty, value);
        }
        /// <summary>
        /// Because the default is true, a view that never sets Animated still gets the animation
        /// once a command is set, through the check in the Command callback.
        /// </summary>
        public static readonly BindableProperty AnimatedProperty =
            BindableProperty.CreateAttached("Animated", typeof(bool), typeof(TapGesture), true, propertyChanged: OnAnimatedPropertyChanged);
        private static void OnAnimatedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is View view)
            {
                if ((bool)newValue)
                {
                    // The Any check keeps this path from adding a second animation behavior when
                    // one is already present.
                    if (!view.Behaviors.Any(x => x is TappedAnimationBehavior))
                        view.Behaviors.Add(new TappedAnimationBehavior());
                }
                else
                {
                    // Matches are copied to a list first because removing items while enumerating
                    // the live collection would break the iteration.
                    var behaviorsToRemove = view.Behaviors.Where(x => x is TappedAnimationBehavior).ToList();
                    foreach (var behaviorToRemove in behaviorsToRemove)
                    {
                        view.Behaviors.Remove(behaviorToRemove);
                    }
                }
            }
        }
        #endregion

        #region Command
        public static ICommand GetCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(CommandProperty);
        }
        public static void SetCommand(BindableObject view, ICommand value)
        {
            view.SetValue(CommandProperty, value);
        }
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TapGesture), null, propertyChanged: OnPropertyCommandChanged);
        private static void OnPropertyCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not View view)
                return;

            // Removal matches by reference to the old command; if no recognizer holds it, nothing
            // is removed, including the animation behavior.
            if (oldValue is ICommand oldCommand)
            {
                RemoveTapGestureAndAnimation(view, FindTabGesture(view, oldCommand));
            }

            if (newValue is ICommand command)
            {
                // CommandParameter is read now, so a parameter set before the command is carried
                // over; one set afterwards is applied by OnPropertyCommandParameterChanged.
                view.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = command,
                    CommandParameter = GetCommandParameter(bindable)
                });
                // The animation is added only if Animated is true at this moment; turning Animated
                // on later adds it through its own callback.
                if (!view.Behaviors.Any(x => x is TappedAnimationBehavior) && GetAnimated(bindable))
                    view.Behaviors.Add(new TappedAnimationBehavior());
            }
        }

        private static void RemoveTapGestureAndAnimation(View view, IGestureRecognizer tapGesture)
        {
            if (tapGesture == null) return;

            view.GestureRecognizers.Remove(tapGesture);

            // Only the first animation behavior is removed, and it goes even if Animated is still
            // true; setting a new command adds it back.
            var animation = view.Behaviors.FirstOrDefault(behavior => behavior is TappedAnimationBehavior);
            if (animation != null)
            {
                view.Behaviors.Remove(animation);
            }
        }
        #endregion

        #region CommandParameter
        public static object GetCommandParameter(BindableObject view)
        {
            return view.GetValue(CommandParameterProperty);
        }
        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TapGesture), null, propertyChanged: OnPropertyCommandParameterChanged);

        private static void OnPropertyCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not View view)
                return;
            // If no command is set yet this finds nothing, and the value waits until the Command
            // callback reads it.
            var gesture = FindTabGesture(view, GetCommand(bindable));
            if (gesture != null)
            {
                gesture.CommandParameter = newValue;
            }
        }
        #endregion

        /// <summary>
        /// Returns the first tap recognizer holding this same command instance; == on the ICommand
        /// interface compares references.
        /// </summary>
        private static TapGestureRecognizer FindTabGesture(View view, ICommand command)
        {
            if (command == null)
            {
                return null;
            }

            foreach (var gestureRecognizer in view.GestureRecognizers)
            {
                if (gestureRecognizer is TapGestureRecognizer tapGesture && tapGesture.Command == command)
                {
                    return tapGesture;
                }
            }

            return null;
        }
    }
}
