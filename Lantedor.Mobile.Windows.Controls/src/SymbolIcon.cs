/*
 * Shows one glyph of an icon font as label text and runs a bound command when tapped. Setting
 * Symbol rewrites Text with the glyph from GetIcon. The tap recognizer added in the constructor
 * executes Command with CommandParameter only when the icon is enabled and the command allows it.
 */
using System.Windows.Input;
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Icon of the application's icon font that runs <see cref="Command"/> with
/// <see cref="CommandParameter"/> when tapped and the command allows it.
/// </summary>
public class SymbolIcon : Label
{
    /// <summary>
    /// The change handler does not run for the default Icons.none, so Text stays unset until
    /// another symbol is assigned.
    /// </summary>
    public static readonly BindableProperty SymbolProperty =
        BindableProperty.Create(nameof(Symbol), typeof(Icons), typeof(SymbolIcon), Icons.none,
            propertyChanged: (bindable, _, newValue) => ((SymbolIcon)bindable).Text = ((Icons)newValue).GetIcon());

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SymbolIcon), null);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SymbolIcon), null);

    public SymbolIcon()
    {
        FontFamily = "GenFont";
        FontSize = 24;
        HorizontalTextAlignment = TextAlignment.Center;
        VerticalTextAlignment = TextAlignment.Center;
        // This is a dynamic resource, so the color follows any later change of that resource.
        SetDynamicResource(TextColorProperty, "ForegroundColor");

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // Comparing with true makes a null Command skip the tap, the same as a command whose
            // CanExecute is false.
            if (IsEnabled && Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        };
        GestureRecognizers.Add(tap);
    }

    /// <summary>
    /// Icon shown.
    /// </summary>
    public Icons Symbol
    {
        get => (Icons)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }
}
