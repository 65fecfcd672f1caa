/*
 * A MAUI content view holding two bindable strings, a main and a secondary piece of info, stored
 * through BindableProperty so XAML bindings can set them; the constructor builds its XAML layout.
 */
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;

namespace Lantedor.Mobile.Windows.Controls;

public partial class MainTextWithInfo : ContentView
{
    public static readonly BindableProperty MainInfoProperty = BindableProperty.Create(nameof(MainInfo), typeof(string), typeof(MainTextWithInfo));
    public string MainInfo
    {
        get => (string)GetValue(MainInfoProperty);
        set => SetValue(MainInfoProperty, value);
    }

    public static readonly BindableProperty SecondaryInfoProperty = BindableProperty.Create(nameof(SecondaryInfo), typeof(string), typeof(MainTextWithInfo));

    public string? SecondaryInfo
    {
        // Using "as" yields null rather than throwing if the stored value is not a string.
        get => GetValue(SecondaryInfoProperty) as string;
        set => SetValue(SecondaryInfoProperty, value);
    }
    public MainTextWithInfo()
    {
        InitializeComponent();
    }
}
