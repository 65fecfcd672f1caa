/*
 * Moves, fades and resizes MAUI visual elements, choosing on each call between an eased animation
 * and an instant jump to the final state. Each method that takes a callback checks
 * AnimationsEnabled first. When it is false, the end value is set directly and the callback is
 * invoked at once with a completed true task, so callers get the same continuation either way.
 * Animated paths attach the callback with ContinueWith and return without waiting.
 */
using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Windows.Controls.Helpers;

public static class AnimationHelper
{
    /// <summary>
    /// Cached after the first non-null resolve; stays null if resolution yields null, so each later
    /// read tries again.
    /// </summary>
    private static IAnimationSettings? _animationSettings;
    public static bool AnimationsEnabled
    {
        get
        {
            // The container is queried only on the first read that finds no cached settings; with
            // nothing registered, animations default to on.
            if( _animationSettings == null )
                _animationSettings = InstanceResolver.Resolve<IAnimationSettings>();

            return _animationSettings?.AnimationsEnabled ?? true;
        }
    }
    /// <summary>
    /// A cast yields the listed number, so (uint)AnimationDuration.Short gives 300.
    /// </summary>
    public enum AnimationDuration
    {
        None = 0,
        Short = 300,
        Long = 500
    }

    public static void FadeTo(VisualElement element, double opacity, uint duration = 250, Action<Task<bool>>? todoAfter = null )
    {
        if (element == null)
            return;

        if( AnimationsEnabled )
        {
            Task<bool> fade = element.FadeTo( opacity, duration, Easing.SinInOut );
            if (todoAfter != null)
                fade.ContinueWith(todoAfter);
        }
        else
        {
            element.Opacity = opacity;
            todoAfter?.Invoke( Task.FromResult( true ) );
        }
    }

    /// <summary>
    /// Each repetition fades out, waits, then fades back in, with no pause after fading in; with
    /// defaults, two repetitions take about 2 × (250 + 250 + 250) = 1500 ms. With animations off,
    /// opacity still drops to 0 for the delay, so the blink stays visible.
    /// </summary>
    public static async Task Blink( VisualElement element, int repetition = 2, uint animationDuration = 250, int durationBetweenAnimation = 250 )
    {
        for (int i = 0; i < repetition; i++)
        {
            if( AnimationsEnabled )
            {
                await element.FadeTo( 0, animationDuration );
                await Task.Delay( durationBetweenAnimation );
                await element.FadeTo( 1, animationDuration );
            }
            else
            {
                element.Opacity = 0;
                await Task.Delay( durationBetweenAnimation );
                element.Opacity = 1;
            }
        }
    }

    public static void Move( VisualElement element, double x1, double y1, double x2, double y2, Action<Task<bool>>? todoAfter = null )
    {
        if (element == null)
            return;

        if( AnimationsEnabled )
        {
            // Snaps the element to the start point first, so the animation always begins at (x1,
            // y1) wherever it was; size is kept.
            element.Layout( new Rect( x1, y1, element.Width, element.Height ) );
            var task = element.LayoutTo(new Rect(x2, y2, element.Width, element.Height), 250, Easing.SinInOut);
            if (todoAfter != null)
                task.ContinueWith(todoAfter);
        }
        else
        {
            element.Layout( new Rect( x2, y2, element.Width, element.Height ) );
            todoAfter?.Invoke( Task.FromResult( true ) );
        }
    }

    public static void ScaleTo( VisualElement element, double w, double h, Action<Task<bool>>? todoAfter = null )
    {
        if (element == null)
            return;

        if( AnimationsEnabled )
        {
            // Resizes the layout bounds to w by h from the current top-left corner over 250 ms,
            // rather than applying a scale transform.
            var task = element.LayoutTo( new Rect( element.X, element.Y, w, h ), 250, Easing.SinInOut );
            if (todoAfter != null)
                task.ContinueWith(todoAfter);
        }
        else
        {
            element.Layout( new Rect( element.X, element.Y, w, h ) );
            todoAfter?.Invoke( Task.FromResult( true ) );
        }
    }

    public static void SlideTo( VisualElement element, double x, double y, Action<Task<bool>>? todoAfter = null )
    {
        if (element == null)
            return;

        if( AnimationsEnabled )
        {
            // Changes the layout position itself, unlike TranslateTo below, which only offsets the
            // rendered element.
            var task = element.LayoutTo( new Rect( x, y, element.Width, element.Height), 250, Easing.SinInOut  );
            if (todoAfter != null)
                task.ContinueWith(todoAfter);
        }
        else
        {
            element.Layout( new Rect( x, y, element.Width, element.Height ) );
            todoAfter?.Invoke( Task.FromResult( true ) );
        }
    }

    public static void TranslateTo(VisualElement element, double x, double y, uint duration = 250, Action<Task<bool>>? todoAfter = null )
    {
        if(element == null)
            return;

        if(AnimationsEnabled)
        {
            Task<bool> task = element.TranslateTo(x, y, duration, Easing.SinInOut);
            if(todoAfter != null)
                task.ContinueWith(todoAfter);
        }
        else
        {
            // Sets translation offsets and leaves the layout bounds unchanged.
            element.TranslationX = x;
            element.TranslationY = y;
            todoAfter?.Invoke(Task.FromResult(true));
        }
    }
    
    public static async Task<bool> TranslateToAsync(VisualElement element, double x, double y, uint duration = 250, Easing? easing = null)
    {
        if(element == null)
            return false;

        // Starts true, so the instant path reports true; the animated path returns whatever the
        // animation task yields, and a null element gives false.
        var res = true;
        if(AnimationsEnabled)
        {
            res = await element.TranslateTo(x, y, duration, easing ?? Easing.SinInOut);
        }
        else
        {
            element.TranslationX = x;
            element.TranslationY = y;
        }
        return res;
    }
}
