/*
 * Stacks an ImageButton above an optional caption Label. The button takes its look from the
 * dynamic ToggleButtonStyle resource and its width from this view. Its Clicked event is the only
 * path into OnClicked, which flips the toggle state before running the command. IsToggled binds
 * two-way by default, so a flip made by a tap flows back to a bound view model without the mode
 * being set in markup.
 */
using System.Windows.Input;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Windows.Controls.Buttons;

/// <summary>
/// Round icon button with an optional caption under it, styled by RoundButtonStyles'
/// ToggleButtonStyle (its icon, border and toggled colours come from this button). Tapping a
/// toggable button flips <see cref="IsToggled"/>, then the button runs <see cref="Command"/>.
/// </summary>
public class RoundButton : ContentView
{
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(Icons), typeof(RoundButton), Icons.None);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(RoundButton), null);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RoundButton), null);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RoundButton), null);

    public static readonly BindableProperty IsToggableProperty =
        BindableProperty.Create(nameof(IsToggable), typeof(bool), typeof(RoundButton), false);

    public static readonly BindableProperty IsToggledProperty =
        BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(RoundButton), false, BindingMode.TwoWay);

    public static readonly BindableProperty ToggledIconColorProperty =
        BindableProperty.Create(nameof(ToggledIconColor), typeof(Color), typeof(RoundButton), null);

    public static readonly BindableProperty ToggledIconBackgroundColorProperty =
        BindableProperty.Create(nameof(ToggledIconBackgroundColor), typeof(Color), typeof(RoundButton), null);

    public RoundButton()
    {
        var button = new ImageButton();
        // A dynamic resource keeps the style linked, so replacing ToggleButtonStyle restyles
        // existing buttons. No other code in this class sets the inner button's image or colours.
        button.SetDynamicResource(StyleProperty, "ToggleButtonStyle");
        // Only the width is mirrored onto the inner button; the caption below adds to the view's
        // height.
        button.SetBinding(WidthRequestProperty, new Binding(nameof(WidthRequest), source: this));
        button.Clicked += (_, _) => OnClicked();

        var caption = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
        caption.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        caption.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        // Through the converter, the caption's visibility follows whether Text has content, so a
        // button without a caption shows only its icon.
        caption.SetBinding(IsVisibleProperty, new Binding(nameof(Text), source: this, converter: new UI.Converters.IsStringNotEmptyToBooleanConverter()));

        Content = new VerticalStackLayout { Spacing = 4, Children = { button, caption } };
    }

    /// <summary>
    /// Toggles first, then runs the command, so a command that reads the bound IsToggled sees the
    /// new state: with IsToggled false, a tap sets it to true and then Command runs. The flip
    /// happens even when the command cannot run. Execute gets a null parameter and is called only
    /// when CanExecute(null) returns true; a null Command is skipped.
    /// </summary>
    private void OnClicked()
    {
        if (IsToggable)
            IsToggled = !IsToggled;
        if (Command?.CanExecute(null) == true)
            Command.Execute(null);
    }

    public Icons Icon { get => (Icons)GetValue(IconProperty); set => SetValue(IconProperty, value); }

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    public bool IsToggable { get => (bool)GetValue(IsToggableProperty); set => SetValue(IsToggableProperty, value); }

    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

    public Color ToggledIconColor { get => (Color)GetValue(ToggledIconColorProperty); set => SetValue(ToggledIconColorProperty, value); }

    public Color ToggledIconBackgroundColor { get => (Color)GetValue(ToggledIconBackgroundColorProperty); set => SetValue(ToggledIconBackgroundColorProperty, value); }
}
