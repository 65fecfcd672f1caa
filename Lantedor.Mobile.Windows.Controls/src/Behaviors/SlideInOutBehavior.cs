/*
 * Slides a visual element into place when the behavior's condition matches and out when it stops
 * matching, on the axis chosen by SlideDirection. The In and Out values are fractions of the
 * element's size, turned into offsets as size times (1 minus fraction), so 1 means in place and 0
 * means one full size away. A slide-in waits until layout gives the element a size; a finished
 * slide-out hides it unless StaysVisible is set or a later slide-in has cancelled the shared
 * token.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Helpers;

namespace Lantedor.Mobile.Windows.Controls.Behaviors;

public class SlideInOutBehavior : ConditionnalBehavior<VisualElement>
{
    /// <summary>
    /// Created inside each posted slide-out and cancelled by each slide-in; the completion callback
    /// reads the field when it runs.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    public uint Duration { get; set; }
    public bool StaysVisible { get; set; }

    public double TranslationXIn { get; set; }
    public double TranslationXOut { get; set; }
    public double TranslationYIn { get; set; }
    public double TranslationYOut { get; set; }

    /// <summary>
    /// Not set by the constructor, so it starts as Left.
    /// </summary>
    public SlideDirection SlideDirection { get; set; }

    private bool IsHorizontal { get => SlideDirection is SlideDirection.Left or SlideDirection.Right; }

    public SlideInOutBehavior()
    {
        Duration = 250;
        StaysVisible = false;

        TranslationXIn = 1;
        TranslationXOut = 0;
        TranslationYIn = 1;
        TranslationYOut = 0;
    }

    private void OnSlideOutCompleted(VisualElement? visual, CancellationToken token)
    {
        if (visual != null && !StaysVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!token.IsCancellationRequested)
                {
                    visual.IsVisible = false;
                }
            });
        }
    }

    private void OnVisualSizeChanged(object? sender, EventArgs e)
    {
        if (sender is VisualElement visual)
        {
            // Once the size on the slide axis is positive, the handler removes itself so later
            // resizes do not restart the slide, then retries the slide-in.
            if (IsSizeValid(visual))
            {
                visual.SizeChanged -= OnVisualSizeChanged;
                SlideIn(visual);
            }
        }
    }

    protected override void ConditionMatched(VisualElement visual)
    {
        base.ConditionMatched(visual);
        SlideIn(visual);
    }

    protected override void ConditionUnmatched(VisualElement visual)
    {
        base.ConditionUnmatched(visual);
        SlideOut(visual);
    }

    /// <summary>
    /// Example: with Width 300 and direction Left, the in offset is 300 × (1 − 1) = 0 and the out
    /// offset is 300 × (1 − 0) = 300, so the element enters from one width to the right; Right
    /// negates it.
    /// </summary>
    private double GetTranslationXIn(VisualElement visual)
    {
        return SlideDirection switch
        {
            SlideDirection.Left => visual.Width * (1 - TranslationXIn),
            SlideDirection.Right => -visual.Width * (1 - TranslationXIn),
            SlideDirection.Up or SlideDirection.Down => 0,
            _ => 0,
        };
    }

    private double GetTranslationXOut(VisualElement visual)
    {
        return SlideDirection switch
        {
            SlideDirection.Left => visual.Width * (1 - TranslationXOut),
            SlideDirection.Right => -visual.Width * (1 - TranslationXOut),
            SlideDirection.Up or SlideDirection.Down => 0,
            _ => 0,
        };
    }

    /// <summary>
    /// Vertical mirror of the horizontal case: Up gives a positive offset so the element starts
    /// below, and Down negates it.
    /// </summary>
    private double GetTranslationYIn(VisualElement visual)
    {
        return SlideDirection switch
        {
            SlideDirection.Left or SlideDirection.Right => 0,
            SlideDirection.Up => visual.Height * (1 - TranslationYIn),
            SlideDirection.Down => -visual.Height * (1 - TranslationYIn),
            _ => 0,
        };
    }

    private double GetTranslationYOut(VisualElement visual)
    {
        return SlideDirection switch
        {
            SlideDirection.Left or SlideDirection.Right => 0,
            SlideDirection.Up => visual.Height * (1 - TranslationYOut),
            SlideDirection.Down => -visual.Height * (1 - TranslationYOut),
            _ => 0,
        };
    }

    private void SlideOut(VisualElement visual)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            _cancellationTokenSource = new CancellationTokenSource();
            AnimationHelper.TranslateTo(visual, GetTranslationXOut(visual), GetTranslationYOut(visual), Duration, b => OnSlideOutCompleted(visual, _cancellationTokenSource.Token));
        });
    }

    private void SlideIn(VisualElement visual)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            if (visual != null)
            {
                _cancellationTokenSource?.Cancel();

                // Made visible before the size check so that layout can give it a size.
                visual.IsVisible = true;

                if (!IsSizeValid(visual))
                {
                    visual.SizeChanged += OnVisualSizeChanged;
                    return;
                }

                // Placed at the out position first so every slide-in covers the full distance,
                // even after an interrupted slide-out.
                visual.TranslationX = GetTranslationXOut(visual);
                visual.TranslationY = GetTranslationYOut(visual);

                AnimationHelper.TranslateTo(visual, GetTranslationXIn(visual), GetTranslationYIn(visual), Duration, null);
            }
        });
    }

    /// <summary>
    /// Checks only the animated axis: width for Left and Right, height for Up and Down.
    /// </summary>
    private bool IsSizeValid(VisualElement visual) => IsHorizontal ? visual.Width > 0 : visual.Height > 0;
}
