/*
 * Declares the bindable properties of a Tile control: main and secondary text, the main text
 * color, a thumbnail image, an icon name and an info command. Each one has a CLR wrapper that
 * reads and writes through GetValue and SetValue, so XAML bindings, styles and code all share one
 * stored value. The constructor loads the XAML half of this partial class.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class Tile
{
    /// <summary>
    /// The default color is fetched from ThemeService once, when this static field is initialized,
    /// and every Tile shares that value.
    /// </summary>
    public static BindableProperty MainTextColorProperty = BindableProperty.Create(nameof(MainTextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(Tile), ThemeService.GetColor("ForegroundColor"), BindingMode.OneWay);
    public Microsoft.Maui.Graphics.Color MainTextColor { get => (Microsoft.Maui.Graphics.Color)GetValue(MainTextColorProperty); set => SetValue(MainTextColorProperty, value); }
    public static BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText), typeof(string), typeof(Tile), null, BindingMode.OneWay);
    public string MainText { get => (string)GetValue(MainTextProperty); set => SetValue(MainTextProperty, value); }
    public static BindableProperty SecondaryTextProperty = BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(Tile), null, BindingMode.OneWay);
    public string SecondaryText { get => (string)GetValue(SecondaryTextProperty); set => SetValue(SecondaryTextProperty, value); }
    public static BindableProperty ThumbnailProperty = BindableProperty.Create(nameof(Thumbnail), typeof(ImageSource), typeof(Tile), null, BindingMode.OneWay);
    public ImageSource Thumbnail { get => (ImageSource)GetValue(ThumbnailProperty); set => SetValue(ThumbnailProperty, value); }

    /// <summary>
    /// Unlike the other properties, Icon binds TwoWay by default, so a value set on the tile is
    /// pushed back to a bound source.
    /// </summary>
    public static BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(Tile), "ion-ios-camera", BindingMode.TwoWay);
    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }

    public static BindableProperty InfoCommandProperty = BindableProperty.Create(nameof(InfoCommand), typeof(ICommand), typeof(Tile), null, BindingMode.OneWay);
    public ICommand InfoCommand { get => (ICommand)GetValue(InfoCommandProperty); set => SetValue(InfoCommandProperty, value); }

    /// <summary>
    /// InitializeComponent builds the XAML-defined visual tree for this tile.
    /// </summary>
    public Tile() { InitializeComponent(); }
}
