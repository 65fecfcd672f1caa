/*
 * Android expander subclass that takes over how expand-state changes are handled. The IExpander
 * callback first runs Command if CanExecute allows it, then locates the body view. For a downward
 * direction the body is the Grid's last child; otherwise it is the first. Without animation, the
 * body's IsVisible is bound to IsExpanded. When IsAnimated is set, the expand or collapse
 * animation runs one at a time under a semaphore. ExpandedChanged subscribers, held through a weak
 * event manager, are notified after either step.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Lantedor.Mobile.UI.Extensions;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedExpander : Expander, IExpander
{
    public static readonly BindableProperty IsAnimatedProperty =
        BindableProperty.Create(nameof(IsAnimated), typeof(bool), typeof(ExtendedExpander), false, BindingMode.OneWay);

    /// <summary>
    /// Holds ExpandedChanged subscribers weakly, so a subscriber that is otherwise unreferenced can
    /// be collected without unsubscribing.
    /// </summary>
    private readonly WeakEventManager _tappedEventManager = new WeakEventManager();
    /// <summary>
    /// A single permit means at most one expand or collapse animation runs at once; a later toggle
    /// waits until the current animation ends.
    /// </summary>
    private readonly SemaphoreSlim _animationSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Set on the first successful lookup and then reused; a later change of Content does not
    /// refresh it.
    /// </summary>
    private View _bodyView;

    public bool IsAnimated
    {
        get => (bool)GetValue(IsAnimatedProperty);
        set => SetValue(IsAnimatedProperty, value);
    }

    /// <summary>
    /// async void: the caller cannot await this, and the command runs before any visibility or
    /// animation work starts.
    /// </summary>
    async void IExpander.ExpandedChanged(bool isExpanded)
    {
        ExecuteCommand();

        await HandleExpandedChangedAsync(isExpanded);
    }

    private void ExecuteCommand()
    {
        if (Command?.CanExecute(CommandParameter) is true)
        {
            Command.Execute(CommandParameter);
        }
    }

    private async Task HandleExpandedChangedAsync(bool isExpanded)
    {
        var view = GetBody();
        // No body is found when Content is not a Grid or the chosen child is not a View; then
        // ExpandedChanged is not raised either.
        if (view == null)
        {
            return;
        }

        // Without animation, visibility follows IsExpanded through a binding and the event is
        // raised at once.
        if (!IsAnimated)
        {
            ResetViewVisibilityBindingToIsExpanded(view);
            RaiseExpandedChanged(isExpanded);
            return;
        }

        await _animationSemaphore.WaitAsync();

        try
        {
            if (isExpanded)
            {
                await view.ExpandAsync();
            }
            else
            {
                await view.CollapseAsync();
            }
        }
        finally
        {
            _animationSemaphore.Release();
        }

        // Raised after the semaphore is released, so a subscriber that starts another toggle does
        // not wait on this one.
        RaiseExpandedChanged(isExpanded);
    }

    private void ResetViewVisibilityBindingToIsExpanded(View view)
    {
        view.RemoveBinding(IsVisibleProperty);
        // From here on, IsVisible tracks this expander's IsExpanded, so later state changes show
        // or hide the body without another call.
        view.SetBinding(IsVisibleProperty, new Binding(nameof(IsExpanded), source: this));
    }

    private View GetBody()
    {
        if (_bodyView is not null)
        {
            return _bodyView;
        }

        var grid = Content as Grid;
        if (grid == null)
        {
            return null;
        }

        // Example: a Grid holding a header and then a body, with direction Down, yields the body
        // as its last child.
        var iView = Direction == ExpandDirection.Down ? grid.Children.LastOrDefault() : grid.Children.FirstOrDefault();
        // If the chosen child is not a View, nothing is cached and the next call searches again.
        if (iView is View view)
        {
            _bodyView = view;
            // The body is clipped to its bounds and its IsVisible binding is dropped; the
            // non-animated path binds it again.
            _bodyView.SetValue(Microsoft.Maui.Controls.Layout.IsClippedToBoundsProperty, true);
            _bodyView.RemoveBinding(IsVisibleProperty);
        }

        return _bodyView;
    }

    private void RaiseExpandedChanged(bool isExpanded)
    {
        _tappedEventManager.HandleEvent(this, new ExpandedChangedEventArgs(isExpanded), nameof(ExpandedChanged));
    }

    public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged
    {
        add => _tappedEventManager.AddEventHandler(value);
        remove => _tappedEventManager.RemoveEventHandler(value);
    }
}
