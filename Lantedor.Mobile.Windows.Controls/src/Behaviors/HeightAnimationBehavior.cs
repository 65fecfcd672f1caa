/*
 * Animates the attached view's HeightRequest open or closed whenever the behavior's own IsVisible
 * bindable property changes. Showing runs from 0 up to RequestedHeight and hiding from
 * RequestedHeight down to 0, each once over 250 ms. The view's IsVisible is never touched, so
 * hidden here means zero height.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Behaviors;

public class HeightAnimationBehavior : BehaviorBase<View>
{
    public static BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible),
                                                                               typeof(bool),
                                                                               typeof(HeightAnimationBehavior),
                                                                               null,
                                                                               propertyChanged: OnIsVisiblePropertyChanged, defaultBindingMode: BindingMode.OneWay);

    public bool IsVisible
    {
        get { return (bool)GetValue(IsVisibleProperty); }
        set { SetValue(IsVisibleProperty, value); }
    }

    public static BindableProperty RequestedHeightProperty = BindableProperty.Create(nameof(RequestedHeight),
                                                                               typeof(double),
                                                                               typeof(HeightAnimationBehavior),
                                                                               null, defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Read only when IsVisible changes; setting it alone starts no animation and does not resize a
    /// view that is already shown.
    /// </summary>
    public double RequestedHeight
    {
        get { return (double)GetValue(RequestedHeightProperty); }
        set { SetValue(RequestedHeightProperty, value); }
    }

    /// <summary>
    /// A bindable property raises this only when its value actually changes, so setting IsVisible
    /// to its current value does not replay the animation.
    /// </summary>
    private static void OnIsVisiblePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as HeightAnimationBehavior)?.OnIsVisibleChanged();
    }

    private void OnIsVisibleChanged()
    {
        if (IsVisible)
        {
            // Starts from 0 rather than the current height: with RequestedHeight 120 the height
            // goes 0 to 120 even if a hide was halfway done.
            Animation fadeInAnimation = new Animation(v => AssociatedObject.HeightRequest = v,
                                                      0,
                                                      RequestedHeight);

            // The finished callback sets the exact target, so the last eased frame cannot leave
            // the height short of or past RequestedHeight.
            fadeInAnimation.Commit(AssociatedObject,
                                   "HeightVisibleRequest",
                                   rate: 1,
                                   length: 250,
                                   easing: Easing.SpringIn,
                                   finished: (v, c) => { AssociatedObject.HeightRequest = RequestedHeight; },
                                   repeat: () => false);
        }
        else
        {
            Animation fadeOutAnimation = new Animation(v => AssociatedObject.HeightRequest = v,
                                                       RequestedHeight,
                                                       0);

            // Ends by setting exactly 0 so the view collapses fully after the spring easing.
            fadeOutAnimation.Commit(AssociatedObject,
                                    "HeightHiddenRequest",
                                    rate: 1,
                                    length: 250,
                                    easing: Easing.SpringOut,
                                    finished: (v, c) => { AssociatedObject.HeightRequest = 0; },
                                    repeat: () => false);
        }
    }
}
