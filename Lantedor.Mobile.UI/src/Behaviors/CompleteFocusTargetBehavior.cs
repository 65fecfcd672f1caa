/*
 * Moves focus to the bindable Target element whenever the attached GenEntry raises Completed; when
 * Target is null, completing the entry does nothing.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using System;

namespace Lantedor.Mobile.UI.Behaviors;

public class CompleteFocusTargetBehavior : BehaviorBase<GenEntry>
{
    public static BindableProperty TargetProperty = BindableProperty.Create(nameof(Target), typeof(VisualElement), typeof(CompleteFocusTargetBehavior));

    public VisualElement Target
    {
        get => (VisualElement)GetValue(TargetProperty);
        set => SetValue(TargetProperty, value);
    }

    protected override void OnAttachedTo(GenEntry bindable)
    {
        bindable.Completed += OnEntryCompleted;
        base.OnAttachedTo(bindable);
    }

    private void OnEntryCompleted(object sender, EventArgs e)
    {
        // Focus is requested each time Completed fires, whether or not Target already has focus.
        Target?.Focus();
    }

    protected override void OnDetachingFrom(GenEntry bindable)
    {
        bindable.Completed -= OnEntryCompleted;
        base.OnDetachingFrom(bindable);
    }
}
