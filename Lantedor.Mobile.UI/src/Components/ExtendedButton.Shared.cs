/*
 * Adds a line limit, a disabled-text color, and press and release events to the button, and ties
 * its caption to an ExtendedCommand. When the Command property changes, OnPropertyChanged calls
 * HookCommand, which binds TextProperty one-way to the command's Text. After that the caption
 * follows the command. OnButtonPressed and OnButtonReleased only raise their events; nothing in
 * this class calls them.
 */
using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedButton : Button
{
    /// <summary>
    /// Defaults to one line and is bound one-way.
    /// </summary>
    public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines),
                                                                                       typeof(int),
                                                                                       typeof(ExtendedButton),
                                                                                       1,
                                                                                       BindingMode.OneWay);

    /// <summary>
    /// Defaults to black and is bound one-way.
    /// </summary>
    public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor),
                                                                                                typeof(Color),
                                                                                                typeof(ExtendedButton),
                                                                                                Colors.Black,
                                                                                                BindingMode.OneWay);

    /// <value>Integer that determines the maximum number of lines that text in the UI can span</value>
    public int MaxLines
    {
        get => (int)GetValue(MaxLinesProperty);
        set => SetValue(MaxLinesProperty, value);
    }

    /// <value>The color of the text when the button is disabled</value>
    public Color DisabledTextColor
    {
        get => (Color)GetValue(DisabledTextColorProperty);
        set => SetValue(DisabledTextColorProperty, value);
    }

    public event EventHandler ButtonPressed;

    public event EventHandler ButtonReleased;

    /// <summary>Called when a ExtendedButton is pressed down</summary>
    public virtual void OnButtonPressed()
    {
        ButtonPressed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Called when a ExtendedButton is released</summary>
    public virtual void OnButtonReleased()
    {
        ButtonReleased?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only an ExtendedCommand is bound. A null or any other command type leaves Text, and any Text
    /// binding made for an earlier ExtendedCommand, in place.
    /// </summary>
    private void HookCommand()
    {
        if (Command is ExtendedCommand command)
        {
            var binding = new Binding(nameof(ExtendedCommand.Text))
            {
                Mode = BindingMode.OneWay,
                Source = command
            };

            // SetBinding replaces whatever binding Text had before, so between a Text binding and
            // the command's Text, whichever is applied last wins.
            SetBinding(TextProperty, binding);
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Compared against the property's registered name, so the hook runs on every change of
        // Command, including a change to null.
        if (propertyName == CommandProperty.PropertyName)
        {
            HookCommand();
        }
    }
}
