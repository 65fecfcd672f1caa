using System;
using System.Linq;
using System.Windows.Input;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects
{
   /// <summary>
   /// Enables tap-related events on any MAUI <see cref="View"/>.
   /// </summary>
   public class MultiTapEffect : RoutingEffect
   {
      /// <summary>
      /// Returns a value indicating what <see cref="ICommand"/> is attached to the <see cref="SingleTapCommandProperty"/> bindable
      /// property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <returns><see cref="ICommand"/> which is attached.</returns>
      public static ICommand? GetSingleTapCommand(BindableObject view)
      {
         return (ICommand)view.GetValue(SingleTapCommandProperty);
      }

      /// <summary>
      /// Attaches a <see cref="ICommand"/> to the <see cref="SingleTapCommandProperty"/> bindable property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <param name="value">Value of the <see cref="ICommand"/> to be attached.</param>
      public static void SetSingleTapCommand(BindableObject view, ICommand? value)
      {
         view.SetValue(SingleTapCommandProperty, value);
      }

      /// <summary>
      /// Returns a value indicating what value has <see cref="ConfirmSingleTapProperty"/> bindable property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <returns>Value is <see langword="true"/> means enabled</returns>
      public static bool GetConfirmSingleTap(BindableObject view)
      {
         return (bool)view.GetValue(ConfirmSingleTapProperty);
      }

      /// <summary>
      /// Attaches a value to the <see cref="ConfirmSingleTapProperty"/> bindable property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <param name="value">Value is <see langword="true"/> means enabled</param>
      public static void SetConfirmSingleTap(BindableObject view, bool value)
      {
         view.SetValue(ConfirmSingleTapProperty, value);
      }

      /// <summary>
      /// Returns a value indicating what <see cref="ICommand"/> is attached to the <see cref="DoubleTapCommandProperty"/> bindable
      /// property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <returns><see cref="ICommand"/> which is attached.</returns>
      public static ICommand? GetDoubleTapCommand(BindableObject view)
      {
         return (ICommand)view.GetValue(DoubleTapCommandProperty);
      }

      /// <summary>
      /// Attaches a <see cref="ICommand"/> to the <see cref="DoubleTapCommandProperty"/> bindable property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <param name="value">Value of the <see cref="ICommand"/> to be attached.</param>
      public static void SetDoubleTapCommand(BindableObject view, ICommand? value)
      {
         view.SetValue(DoubleTapCommandProperty, value);
      }

      /// <summary>
      /// Returns a value indicating what <see cref="ICommand"/> is attached to the <see cref="LongPressCommandProperty"/> bindable
      /// property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <returns><see cref="ICommand"/> which is attached.</returns>
      public static ICommand? GetLongPressCommand(BindableObject view)
      {
         return (ICommand)view.GetValue(LongPressCommandProperty);
      }

      /// <summary>
      /// Attaches a <see cref="ICommand"/> to the <see cref="LongPressCommandProperty"/> bindable property.
      /// </summary>
      /// <param name="view">The <see cref="BindableObject"/> destination.</param>
      /// <param name="value">Value of the <see cref="ICommand"/> to be attached.</param>
      public static void SetLongPressCommand(BindableObject view, ICommand? value)
      {
         view.SetValue(LongPressCommandProperty, value);
      }

      /// <summary>
      /// Any command property being set adds the effect. The effect is removed only once all
      /// commands are cleared.
      /// </summary>
      private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
      {
         // Attached to a non-View, the commands are stored but never handled.
         if (!(bindable is View view)) return;
         // One effect instance serves all three commands, so it is added only when none exists.
         ICommand? command = (ICommand?)newValue;
         var removingElements = view.Effects.OfType<MultiTapEffect>().FirstOrDefault();
         if (command != null && removingElements == null) view.Effects.Add(new MultiTapEffect());
         if (command == null && removingElements != null
             && GetSingleTapCommand(view) == null && GetDoubleTapCommand(view) == null && GetLongPressCommand(view) == null)
            view.Effects.Remove(removingElements);
      }

      /// <summary>
      /// Setting a double-tap command turns on ConfirmSingleTap; this is not reverted when the
      /// command is cleared.
      /// </summary>
      private static void OnDoubleTapCommandChanged(BindableObject bindable, object oldValue, object newValue)
      {
         if (!(bindable is View)) return;
         // Set before the effect is added, so the effect sees the flag already on when it
         // attaches.
         SetConfirmSingleTap(bindable, true);
         OnCommandChanged(bindable, oldValue, newValue);
      }

      /// <summary>
      /// The declarations follow the accessors, but static field initialisers run before any static
      /// method can be called, so the order is safe.
      /// </summary>
      public static readonly BindableProperty SingleTapCommandProperty =
          BindableProperty.CreateAttached("SingleTapCommand", typeof(ICommand), typeof(MultiTapEffect), default(ICommand?), propertyChanged: OnCommandChanged);

      /// <summary>
      /// No change callback, so toggling this alone never adds or removes the effect.
      /// </summary>
      public static readonly BindableProperty ConfirmSingleTapProperty =
          BindableProperty.CreateAttached("ConfirmSingleTap", typeof(bool), typeof(MultiTapEffect), default(bool));

      public static readonly BindableProperty DoubleTapCommandProperty =
          BindableProperty.CreateAttached("DoubleTapCommand", typeof(ICommand), typeof(MultiTapEffect), default(ICommand?), propertyChanged: OnDoubleTapCommandChanged);

      public static readonly BindableProperty LongPressCommandProperty =
       BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(MultiTapEffect), default(ICommand?), propertyChanged: OnCommandChanged);
   }

   /// <summary>
   /// Carries a touch position, in whatever coordinate space the raiser uses.
   /// </summary>
   public class TouchArgs : EventArgs
   {
      public Point Position { get; }

      public TouchArgs(Point position)
      {
         Position = position;
      }
   }
}
