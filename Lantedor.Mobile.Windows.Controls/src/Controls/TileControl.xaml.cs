/*
 * A Border-based tile that exposes a bindable TappedCommand for bindings to set.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls;

using System.Windows.Input;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Microsoft.Maui.Controls;

public partial class TileControl : Border
{
    /// <summary>
    /// No default value is given, so TappedCommand stays null until a binding or setter assigns
    /// one.
    /// </summary>
    public static BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(ITappable.TappedCommand), typeof(ICommand), typeof(TileControl));

    public ICommand TappedCommand
    {
        get => (ICommand)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }

	public TileControl() => InitializeComponent();
}
