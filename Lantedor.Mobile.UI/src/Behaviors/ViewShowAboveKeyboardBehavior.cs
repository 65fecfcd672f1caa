/*
 * Keeps a view above the on-screen keyboard by adding the keyboard height to the bottom margin the
 * view had when attached. The constructor subscribes to keyboard size changes. Each change
 * recomputes the margin from the saved original, and detaching unsubscribes.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Behaviors;

public class ViewShowAboveKeyboardBehavior : BehaviorBase<View>
{
    private IKeyboardService _keyboardService;
    private View _view;
    private Thickness _originalMargin;
    
    public ViewShowAboveKeyboardBehavior()
    {
        _keyboardService = InstanceResolver.Resolve<IKeyboardService>();
        // Subscribed before any view is attached; the handler ignores events until _view is set.
        _keyboardService.KeyboardSizeChanged += OnKeyboardSizeChanged;
    }

    private void OnKeyboardSizeChanged(object sender, float height)
    {
        if (_view == null)
            return;
        
        // Built from the saved margin so offsets do not pile up: with a bottom margin of 10, a 300
        // height gives 310, and a height of 0 gives 10 again.
        Thickness newMargin = new Thickness(_originalMargin.Left, _originalMargin.Top, _originalMargin.Right, _originalMargin.Bottom + height);
        _view.Margin = newMargin;  
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);

        _view = bindable;
        _originalMargin = bindable.Margin;
    }

    protected override void OnDetachingFrom(View bindable)
    {
        base.OnDetachingFrom(bindable);
        
        if (_keyboardService != null)
            _keyboardService.KeyboardSizeChanged -= OnKeyboardSizeChanged;
    }
}
