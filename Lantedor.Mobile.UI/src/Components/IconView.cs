/*
 * Shows one icon-font glyph as a label. Setting Source writes the icon's glyph into Text, so Text
 * follows Source, and any direct change to Text lasts only until Source changes again.
 */
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.UI.Components;

/// <summary>
/// Shows one icon of the application's icon font.
/// </summary>
public class IconView : Label
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(
        nameof(Source), typeof(Icons), typeof(IconView), Icons.none, propertyChanged: OnSourceChanged);

    public IconView()
    {
        FontFamily = "GenFont";
    }

    public Icons Source
    {
        get => (Icons)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    /// <summary>
    /// Runs only on an actual change. The default Icons.none never triggers it, so a new view keeps
    /// Text unset until another Source is given.
    /// </summary>
    private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((IconView)bindable).Text = ((Icons)newValue).GetIcon();
    }
}
