/*
 * Runs a command with an input view's text once typing has paused for DebounceInMs, and hides the
 * keyboard when the user completes input. Attaching builds a Reactive Extensions pipeline that
 * merges TextChanged with the control's completion event and drops repeated values and values the
 * command cannot execute. It then delays each value, letting a newer value replace one still
 * waiting. Changing DebounceInMs or IsEnabled, or calling CancelPending, disposes the subscription
 * and builds a new one, which discards any pending value. Results run on the main thread.
 */
using System.Reactive.Linq;
using System.Windows.Input;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Behaviors;

public sealed class TextDebouncerBehavior : BehaviorBase<InputView>
{
    public static BindableProperty DebounceInMsProperty = BindableProperty.Create(
        nameof(DebounceInMs), typeof(double), typeof(TextDebouncerBehavior), propertyChanged: OnDebounceInMsPropertyChanged);

    public static BindableProperty DebounceCommandProperty = BindableProperty.Create(
        nameof(DebounceCommand), typeof(ICommand), typeof(TextDebouncerBehavior));

    /// <summary>
    /// Defaults to true, so debouncing starts on attach without setting this.
    /// </summary>
    public static BindableProperty IsEnabledProperty = BindableProperty.Create(
        nameof(IsEnabled), typeof(bool), typeof(TextDebouncerBehavior), true, propertyChanged: OnIsEnabledPropertyChanged);

    /// <summary>
    /// When false, clearing the text passes the empty value straight through without waiting.
    /// </summary>
    public static BindableProperty IsDebouncerAppliedOnClearProperty = BindableProperty.Create(
        nameof(IsDebouncerAppliedOnClear), typeof(bool), typeof(TextDebouncerBehavior), true);

    /// <summary>
    /// IsAlreadyProcessed marks completion events, which hide the keyboard instead of running the
    /// command; because records compare by value, the same text from TextChanged and from a
    /// completion event counts as distinct.
    /// </summary>
    private sealed record InputEventArgs(string Text, bool IsAlreadyProcessed);
    /// <summary>
    /// Disposing this removes the event handlers from the view and cancels any pending delay.
    /// </summary>
    private IDisposable _textChangedObserver;

    private IThreadService _threadService;
    private IKeyboardService _keyboardService;

    public double DebounceInMs
    {
        get => (double)GetValue(DebounceInMsProperty);
        set => SetValue(DebounceInMsProperty, value);
    }

    public ICommand DebounceCommand
    {
        get => (ICommand)GetValue(DebounceCommandProperty);
        set => SetValue(DebounceCommandProperty, value);
    }

    public bool IsEnabled
    {
        get => (bool)GetValue(IsEnabledProperty);
        set => SetValue(IsEnabledProperty, value);
    }

    public bool IsDebouncerAppliedOnClear
    {
        get => (bool)GetValue(IsDebouncerAppliedOnClearProperty);
        set => SetValue(IsDebouncerAppliedOnClearProperty, value);
    }

    public TextDebouncerBehavior()
    {
        _threadService = InstanceResolver.Resolve<IThreadService>();
        _keyboardService = InstanceResolver.Resolve<IKeyboardService>();
    }

    protected override void OnAttachedTo(InputView inputView)
    {   
        base.OnAttachedTo(inputView);
        Register();
    }
    
    protected override void OnDetachingFrom(InputView inputView)
    {
        Unregister();
        base.OnDetachingFrom(inputView);
    }

    private static void OnDebounceInMsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ReRegister(bindable);
    }

    private static void OnIsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ReRegister(bindable);
    }

    /// <summary>
    /// Drops the text still waiting out the delay, so the command does not run for it.
    /// </summary>
    public void CancelPending() => ReRegister(this);

    /// <summary>
    /// Register does nothing while detached or while IsEnabled is false, so setting IsEnabled to
    /// false leaves no subscription.
    /// </summary>
    private static void ReRegister(BindableObject bindable)
    {
        if (bindable is TextDebouncerBehavior vcBehavior)
        {
            vcBehavior.Unregister();
            vcBehavior.Register();
        }
    }

    private IObservable<InputEventArgs> CreateObservable()
    {
        IObservable<InputEventArgs> textChangedObservable =
            Observable.FromEventPattern<EventHandler<TextChangedEventArgs>, TextChangedEventArgs>(
                    textHandler => AssociatedObject.TextChanged += textHandler,
                    textHandler => AssociatedObject.TextChanged -= textHandler)
                .Select(textArgs => new InputEventArgs(textArgs.EventArgs.NewTextValue, IsAlreadyProcessed: false));

        // Dismissible events
        IObservable<InputEventArgs> dismissObservable = AssociatedObject switch
        {
            Entry entry => Observable.FromEventPattern(h => entry.Completed += h, h => entry.Completed -= h).Select(eventArgs => new InputEventArgs(AssociatedObject.Text, IsAlreadyProcessed: true)),
            SearchBar searchBar => Observable.FromEventPattern(h => searchBar.SearchButtonPressed += h, h => searchBar.SearchButtonPressed -= h).Select(eventArgs => new InputEventArgs(AssociatedObject.Text, IsAlreadyProcessed: true)),
            Editor editor => Observable.FromEventPattern(h => editor.Completed += h, h => editor.Completed -= h).Select(eventArgs => new InputEventArgs(AssociatedObject.Text, IsAlreadyProcessed: true)),
            _ => null
        };

        // Input views other than Entry, SearchBar and Editor are observed through TextChanged
        // alone.
        return dismissObservable?.Merge(textChangedObservable) ?? textChangedObservable;
    }

    private void Register()
    {
        if (AssociatedObject != null && IsEnabled)
        {
            IObservable<InputEventArgs> observableEvents =
                CreateObservable()
                    .DistinctUntilChanged()
                    .Where(inputEventArgs =>
                    {
                        // With no command bound, nothing passes. Completion events are also
                        // filtered by CanExecute, so a command that rejects the text also stops
                        // the keyboard from being hidden.
                        return DebounceCommand?.CanExecute(inputEventArgs.Text) ?? false;
                    })
                    .Select(input =>
                    {
                        // For example, with IsDebouncerAppliedOnClear false, clearing the field
                        // emits "" immediately.
                        if (string.IsNullOrEmpty(input.Text) && !IsDebouncerAppliedOnClear)
                        {
                            return Observable.Return(input);
                        }

                        // Interval with Take(1) acts as a one-shot timer. Switch drops the
                        // previous timer, so typing "a" and then "ab" within the delay runs the
                        // command only for "ab". Completion events wait out the delay too.
                        return Observable
                            .Interval(TimeSpan.FromMilliseconds(DebounceInMs))
                            .Take(1)
                            .Select(_ => input);
                    })
                    .Switch();
            
            _textChangedObserver = observableEvents.Subscribe(inputEventArgs =>
            {
                // The timer fires off the UI thread, so the command and keyboard call are
                // marshalled to the main thread.
                _threadService.InvokeOnMainThreadAsync(() =>
                {
                    if (inputEventArgs.IsAlreadyProcessed)
                    {
                        _keyboardService.HideKeyboard();
                    }
                    else
                    {
                        DebounceCommand?.Execute(inputEventArgs.Text);
                    }
                });
            });
        }
    }

    private void Unregister()
    {
        _textChangedObserver?.Dispose();
    }
}
