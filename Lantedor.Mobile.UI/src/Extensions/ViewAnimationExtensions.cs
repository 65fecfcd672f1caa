using System.Threading.Tasks;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Extensions
{
   /// <summary>
   /// Provides methods to expand or collapse a view using an animation.
   /// </summary>
   public static class ViewAnimationExtensions
   {
      /// <summary>
      /// Expanding eases in and collapsing eases out, both over AnimationDurationMs.
      /// </summary>
      private static readonly Easing AnimationExpandEasing = Easing.SinIn;
      private static readonly Easing AnimationCollapseEasing = Easing.SinOut;
      private const uint AnimationDurationMs = 300;

      /// <summary>
      /// Expands the specified view with an animation.
      /// </summary>
      /// <param name="view">The view to expand.</param>
      /// <returns>A task that represents the asynchronous operation.</returns>
      public static Task ExpandAsync(this View view)
      {
         // Measured before the height is forced to 0, so the target height comes from the
         // unconstrained desired size.
         var sizeRequest = GetSizeRequest(view);

         view.IsVisible = true;
         // Starts from zero height so the view grows from nothing rather than appearing at full
         // size first.
         view.HeightRequest = 0d;

         return view.ShowWithAnimationAsync(sizeRequest.Minimum.Height);
      }

      /// <summary>
      /// Collapses the specified view with an animation.
      /// </summary>
      /// <param name="view">The view to collapse.</param>
      /// <returns>A task that represents the asynchronous operation.</returns>
      public static async Task CollapseAsync(this View view)
      {
         // Measured before collapsing so the height can be restored afterwards for the next
         // expand.
         var sizeRequest = GetSizeRequest(view);

         await view.CollapseWithAnimationAsync();
         // The view is hidden only after the animation finishes; hiding first would skip the
         // visible shrink.
         view.IsVisible = false;
         view.HeightRequest = sizeRequest.Minimum.Height;
      }

      private static SizeRequest GetSizeRequest(this View view)
      {
         // Infinite constraints give the view's natural size, and Minimum.Height is the height the
         // animations use.
         return view.Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.None);
      }

      private static Task ShowWithAnimationAsync(this View view, double height)
      {
         var animation = view.AnimateHeight(0d, height, AnimationExpandEasing);
         return view.AnimateAsync(animation);
      }

      private static Task CollapseWithAnimationAsync(this View view)
      {
         // Measured again here, so the collapse starts at the natural height rather than at the
         // current HeightRequest.
         var sizeRequest = view.GetSizeRequest();
         var animation = view.AnimateHeight(sizeRequest.Minimum.Height, 0d, AnimationCollapseEasing);
         return view.AnimateAsync(animation);
      }

      /// <summary>
      /// Animates the height of the specified view using the provided start, end, and easing values.
      /// </summary>
      /// <param name="view">The view to animate.</param>
      /// <param name="start">The starting height value.</param>
      /// <param name="end">The ending height value.</param>
      /// <param name="easing">The easing function.</param>
      /// <returns>An Animation object that represents the animation.</returns>
      private static Animation AnimateHeight(this View view, double start, double end, Easing easing)
      {
         return new Animation(height => view.HeightRequest = height, start, end, easing);
      }

      /// <summary>
      /// Animates a view using the specified animation and returns a task that represents the animation.
      /// </summary>
      /// <param name="view">The view to animate.</param>
      /// <param name="animation">The animation to apply.</param>
      /// <returns>A task that represents the animation.</returns>
      private static Task AnimateAsync(this View view, Animation animation)
      {
         // Completed from the animation's finished callback so callers can await the animation.
         var taskCompletionSource = new TaskCompletionSource();
         // Rate 16 ms is about 60 frames per second. Using the same "ViewAnimation" name on the
         // same view means a new commit replaces a running one.
         animation.Commit(view, "ViewAnimation", 16,
             AnimationDurationMs, null,
             (_, _) => taskCompletionSource.SetResult());
         return taskCompletionSource.Task;
      }
   }
}
