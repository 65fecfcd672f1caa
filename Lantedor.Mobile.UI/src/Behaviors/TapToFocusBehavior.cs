/*
 * Moves focus to another element when the attached view is tapped. The static tap handler looks up
 * every TapToFocusBehavior on the tapped view and focuses each one's target. Detaching removes
 * that handler from the view's first tap gesture recognizer, and a page's Disappearing event can
 * trigger the same cleanup.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Maui.Controls;
using Behavior = Microsoft.Maui.Controls.Behavior;

namespace Lantedor.Mobile.UI.Behaviors;

public class TapToFocusBehavior : BehaviorBase<View>
{
    public static BindableProperty VisualElementToFocusProperty = BindableProperty.Create(
        nameof(VisualElementToFocus), typeof(VisualElement), typeof(TapToFocusBehavior), defaultBindingMode: BindingMode.OneWay);

    public VisualElement VisualElementToFocus
    {
        get => (View)GetValue(VisualElementToFocusProperty);
        set => SetValue(VisualElementToFocusProperty, value);
    }

    /// <summary>
    /// Runs the detach cleanup when the page disappears, then unhooks itself so a later
    /// disappearance does not repeat it.
    /// </summary>
    private void CurrentPageOnDisappearing(object sender, EventArgs e)
    {
        OnDetachingFrom(AssociatedObject);

        if (sender is Page currentPage)
            currentPage.Disappearing -= CurrentPageOnDisappearing;
    }

    /// <summary>
    /// Static, so a single delegate serves every instance and can be removed with -=; with no
    /// instance at hand, the targets are found through the tapped view's behaviors.
    /// </summary>
    private static void OnTapped(object sender, EventArgs args)
    {
        if (sender is View element)
            foreach (Behavior item in element.Behaviors?.Where(x => x is TapToFocusBehavior) ?? Enumerable.Empty<Behavior>())
            {
                if (item is TapToFocusBehavior behavior)
                    behavior.VisualElementToFocus?.Focus();
            }
    }

    protected override void OnDetachingFrom(View view)
    {
        base.OnDetachingFrom(view);

        // Only the first TapGestureRecognizer is unhooked; any other tap recognizers on the view
        // are left alone.
        if (view.GestureRecognizers.FirstOrDefault(i => i is TapGestureRecognizer) is TapGestureRecognizer gesture)
            gesture.Tapped -= OnTapped;
    }
}
