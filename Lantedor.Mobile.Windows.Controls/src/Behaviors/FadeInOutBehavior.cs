/*
 * Fades a visual element in when the behavior's condition matches and out when it stops matching,
 * moving opacity between OpacityOut and OpacityIn through AnimationHelper. A finished fade-out
 * hides the element unless StaysVisible is set, and a later fade-in cancels that pending hide
 * through the shared token source.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Helpers;

namespace Lantedor.Mobile.Windows.Controls.Behaviors;

public class FadeInOutBehavior : ConditionnalBehavior<VisualElement>
{
    /// <summary>
    /// Replaced on each fade-out and cancelled on each fade-in; the fade-out callback reads the
    /// field when it runs.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    public uint Duration { get; set; }
    public bool StaysVisible { get; set; }

    public double OpacityIn { get; set; }
    public double OpacityOut { get; set; }

    public FadeInOutBehavior() : base()
    {
        Duration = 250;
        OpacityIn = 1;
        OpacityOut = 0;
        StaysVisible = false;
    }

    private void OnFadeOutCompleted(VisualElement? visual, CancellationToken token)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            if (visual != null && !StaysVisible)
            {
                // Checked inside the main-thread action, so a fade-in that arrives after the
                // animation ends but before this runs still keeps the element shown.
                if (!token.IsCancellationRequested)
                {
                    visual.IsVisible = false;
                }
            }
        });
    }

    protected override void ConditionMatched(VisualElement visual)
    {
        base.ConditionMatched(visual);
        FadeIn(visual);
    }

    protected override void ConditionUnmatched(VisualElement visual)
    {
        base.ConditionUnmatched(visual);
        FadeOut(visual);
    }

    private void FadeOut(VisualElement visual)
    {
        _cancellationTokenSource = new CancellationTokenSource();

        AnimationHelper.FadeTo(visual, OpacityOut, Duration, (b) => OnFadeOutCompleted(visual, _cancellationTokenSource.Token));
    }

    private void FadeIn(VisualElement visual)
    {
        if (visual != null)
        {
            _cancellationTokenSource?.Cancel();

            visual.IsVisible = true;
            // Starts from OpacityOut, so a fade-in that interrupts a half-done fade-out restarts
            // from there; with the defaults it goes from 0 to 1.
            visual.Opacity = OpacityOut;

            AnimationHelper.FadeTo(visual, OpacityIn, Duration, null);
        }
    }
}
