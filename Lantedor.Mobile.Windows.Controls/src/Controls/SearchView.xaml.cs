/*
 * SearchView is a MAUI view that exposes bindable settings for search text, a filter toggle,
 * filter and search commands, and debounce behaviour, so a page can bind to them.
 * CancelAllPendingSearch reaches into the view's own visual tree. It finds the debouncing
 * behaviors attached to text inputs there and cancels them.
 */
using System.Windows.Input;
using Lantedor.Mobile.UI.Behaviors;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class SearchView
{
    public string? SearchString
    {
        get => (string?)GetValue(SearchStringProperty);
        set => SetValue(SearchStringProperty, value);
    }

    public bool ShowFilter
    {
        get => (bool)GetValue(ShowFilterProperty);
        set => SetValue(ShowFilterProperty, value);
    }

    public ICommand? FilterCommand
    {
        get => (ICommand?)GetValue(FilterCommandProperty);
        set => SetValue(FilterCommandProperty, value);
    }

    public ICommand? SearchCommand
    {
        get => (ICommand?)GetValue(SearchCommandProperty);
        set => SetValue(SearchCommandProperty, value);
    }

    /// <summary>
    /// Gets or sets the number of milliseconds to wait before invoking the search command after the text is updated.
    /// </summary>
    public double SearchDebounceInMs
    {
        get => (double)GetValue(SearchDebounceInMsProperty);
        set => SetValue(SearchDebounceInMsProperty, value);
    }

    public bool IsSearchDebouncerEnabled
    {
        get => (bool)GetValue(IsSearchDebouncerEnabledProperty);
        set => SetValue(IsSearchDebouncerEnabledProperty, value);
    }

    public bool IsSearchDebouncerAppliedOnClear
    {
        get => (bool)GetValue(IsSearchDebouncerAppliedOnClearProperty);
        set => SetValue(IsSearchDebouncerAppliedOnClearProperty, value);
    }

    public static BindableProperty ShowFilterProperty = BindableProperty.Create(nameof(ShowFilter), typeof(bool), typeof(SearchView), default(bool));
    /// <summary>
    /// SearchString starts as an empty string rather than null, so a reader sees "" until something
    /// assigns it.
    /// </summary>
    public static BindableProperty SearchStringProperty = BindableProperty.Create(nameof(SearchString), typeof(string), typeof(SearchView), string.Empty);
    public static BindableProperty FilterCommandProperty = BindableProperty.Create(nameof(FilterCommand), typeof(ICommand), typeof(SearchView), default(ICommand));
    public static BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchView), default(ICommand));
    public static BindableProperty SearchDebounceInMsProperty = BindableProperty.Create(nameof(SearchDebounceInMs), typeof(double), typeof(SearchView), default(double?));
    public static BindableProperty IsSearchDebouncerEnabledProperty = BindableProperty.Create(nameof(IsSearchDebouncerEnabled), typeof(bool), typeof(SearchView), default(bool));
    /// <summary>
    /// Unlike the other two flags, which default to false, applying the debouncer on clear defaults
    /// to true.
    /// </summary>
    public static BindableProperty IsSearchDebouncerAppliedOnClearProperty = BindableProperty.Create(nameof(IsSearchDebouncerAppliedOnClear), typeof(bool), typeof(SearchView), true);

    public SearchView()
    {
        // InitializeComponent builds the XAML children, so CancelAllPendingSearch only finds
        // inputs after this has run.
        InitializeComponent();
    }

    /// <summary>
    /// Drops the search text still waiting out the debounce delay, so SearchCommand does not run
    /// for it.
    /// </summary>
    public void CancelAllPendingSearch()
    {
        // Searches every descendant, not just direct children, and gathers each
        // TextDebouncerBehavior on any InputView found. With no inputs or no such behaviors, the
        // loop does nothing.
        foreach (var debouncer in this.GetVisualTreeDescendants().OfType<InputView>()
                     .SelectMany(inputView => inputView.Behaviors).OfType<TextDebouncerBehavior>())
        {
            // Cancels each debouncer one by one, so one input's pending text is dropped no matter
            // what the others hold.
            debouncer.CancelPending();
        }
    }
}
