using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Diagnostics.CodeAnalysis;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using ContentView = Microsoft.Maui.Controls.ContentView;
using Grid = Microsoft.Maui.Controls.Grid;
using ILayout = Microsoft.Maui.ILayout;
using IView = Microsoft.Maui.IView;
using Image = Microsoft.Maui.Controls.Image;

namespace Lantedor.Mobile.Windows.Controls.Controls;

/// <summary>
/// Represents a customizable card UI component with thumbnail, main text, secondary text, tertiary text, and a placeholder icon.
/// </summary>
public partial class Card : ExtendedContentView
{
    /// <summary>
    /// Bindable property for the <see cref="Thumbnail"/> property.
    /// </summary>
    public static BindableProperty ThumbnailProperty = BindableProperty.Create(nameof(Thumbnail), typeof(ImageSource), typeof(Card), null);

    /// <summary>
    /// Bindable property for the <see cref="MainText"/> property.
    /// </summary>
    public static BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText), typeof(string), typeof(Card), string.Empty);

    /// <summary>
    /// Bindable property for the <see cref="SecondaryText"/> property.
    /// </summary>
    public static BindableProperty SecondaryTextProperty = BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(Card), string.Empty);

    /// <summary>
    /// Bindable property for the <see cref="TertiaryText"/> property.
    /// </summary>
    public static BindableProperty TertiaryTextProperty = BindableProperty.Create(nameof(TertiaryText), typeof(string), typeof(Card), string.Empty);

    /// <summary>
    /// Bindable property for the <see cref="Icon"/> property.
    /// </summary>
    public static BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(Lantedor.Client.Enums.Icons?), typeof(Card), Lantedor.Client.Enums.Icons.ChevronDown, propertyChanged: OnIconPropertyChanged);

    /// <summary>
    /// Bindable property for the <see cref="Color"/> property.
    /// </summary>
    public static BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Card), null);

    /// <summary>
    /// Gets or sets the thumbnail image displayed on the left side of the card.
    /// </summary>
    public ImageSource? Thumbnail
    {
        // The XAML shows the thumbnail when this is not null and the placeholder symbol when it is
        // null, so exactly one of them is visible.
        get => (ImageSource?)GetValue(ThumbnailProperty);
        set => SetValue(ThumbnailProperty, value);
    }

    /// <summary>
    /// Gets or sets the main text displayed in the card.
    /// </summary>
    public string? MainText
    {
        get => (string?)GetValue(MainTextProperty);
        set => SetValue(MainTextProperty, value);
    }

    /// <summary>
    /// Gets or sets the secondary text displayed in the card.
    /// </summary>
    public string? SecondaryText
    {
        get => (string?)GetValue(SecondaryTextProperty);
        set => SetValue(SecondaryTextProperty, value);
    }

    /// <summary>
    /// Gets or sets the tertiary text displayed in the card.
    /// </summary>
    public string? TertiaryText
    {
        get => (string?)GetValue(TertiaryTextProperty);
        set => SetValue(TertiaryTextProperty, value);
    }

    /// <summary>
    /// Gets or sets the icon displayed in place of the thumbnail when no thumbnail is set.
    /// </summary>
    public Lantedor.Client.Enums.Icons? Icon
    {
        get => (Lantedor.Client.Enums.Icons?)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    /// <summary>
    /// Gets or sets the color of the accent bar on the left side of the card.
    /// </summary>
    public Color Color
    {
        // A null Color (the default) hides the accent bar through the IsNotNullToBooleanConverter
        // binding in the XAML.
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Card"/> class.
    /// </summary>
    public Card()
    {
        // IconImage is created by InitializeComponent, so OnIconChanged must run after it or the
        // glyph assignment would hit a null field.
        InitializeComponent();
        // The default Icon value never raises propertyChanged, so without this call the
        // placeholder would show no glyph until Icon is set to a different value.
        OnIconChanged();
    }

    /// <summary>
    /// Called when the <see cref="Icon"/> property changes.
    /// </summary>
    /// <param name="bindable">The bindable object containing the property.</param>
    /// <param name="oldValue">The previous value of the property.</param>
    /// <param name="newValue">The new value of the property.</param>
    private static void OnIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The callback is static and shared by every instance, so it has to cast back to the card
        // whose Icon changed.
        if (bindable is Card card)
            card.OnIconChanged();
    }

    /// <summary>
    /// Updates the displayed icon based on the <see cref="Icon"/> property.
    /// </summary>
    private void OnIconChanged()
    {
        // A null Icon returns early and leaves the previous glyph in place, so clearing Icon does
        // not blank the placeholder symbol; it only stops further updates.
        if (Icon == null)
            return;

        // The null check above makes the null-forgiving access safe here; the second argument true
        // is passed through unchanged to IconExtension.GetIcon.
        IconImage.Glyph = IconExtension.GetIcon(Icon!.Value, true);
    }
}
