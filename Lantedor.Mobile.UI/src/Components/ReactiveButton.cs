/*
 * Wraps a transparent Button and an ActivityIndicator stacked in one Grid cell. The inner controls
 * bind to this view's own properties, so Text, TextColor, Command and the spinner state reach them
 * only through those properties.
 */
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Components;

/// <summary>
/// Button that shows a spinning activity indicator beside its text while
/// <see cref="ShowActivityIndicator"/> is set, so the user sees the work its command started. The
/// view's background colour is the button's.
/// </summary>
public class ReactiveButton : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(ReactiveButton), null);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ReactiveButton), null);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ReactiveButton), null);

    public static readonly BindableProperty ShowActivityIndicatorProperty =
        BindableProperty.Create(nameof(ShowActivityIndicator), typeof(bool), typeof(ReactiveButton), false);

    public ReactiveButton()
    {
        // Left transparent because any colour here would cover the background set on this view.
        var button = new Button { BackgroundColor = Colors.Transparent };
        // source: this binds to the outer view rather than the inherited BindingContext, so the
        // page's view model reaches the button only through this view's properties.
        button.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
        button.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
        button.SetBinding(Button.CommandProperty, new Binding(nameof(Command), source: this));

        // Shares the button's cell, so Start alignment and the 16-unit margin place the 24×24
        // spinner over the button's left edge, beside the centred text.
        var activityIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(16, 0),
            HeightRequest = 24,
            WidthRequest = 24,
        };
        // IsRunning and IsVisible both follow ShowActivityIndicator, so when the flag is false the
        // spinner is hidden, not just stopped.
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(ShowActivityIndicator), source: this));
        activityIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(ShowActivityIndicator), source: this));
        // The spinner takes the text colour, so it matches the label whatever TextColor the
        // consumer sets.
        activityIndicator.SetBinding(ActivityIndicator.ColorProperty, new Binding(nameof(TextColor), source: this));

        // The button comes first and the indicator second, because later Grid children draw on top
        // and the spinner must stay visible over the button.
        Content = new Grid { Children = { button, activityIndicator } };
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public bool ShowActivityIndicator
    {
        get => (bool)GetValue(ShowActivityIndicatorProperty);
        set => SetValue(ShowActivityIndicatorProperty, value);
    }
}
