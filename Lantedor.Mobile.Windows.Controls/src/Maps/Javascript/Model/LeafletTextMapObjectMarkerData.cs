/*
 * Payload for a text label on the map: it copies text, size, colours, border, font settings,
 * alignment and shadow from a text view. Colours are turned into RGBA strings and most style
 * values are nullable.
 */
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public sealed class LeafletTextMapObjectMarkerData : LeafletMapObjectMarkerDataBase
{
    /// <summary>
    /// Fills every style value straight from the view at construction; later changes to the view
    /// are not reflected.
    /// </summary>
    public LeafletTextMapObjectMarkerData(ITextMapObjectView mapObject) : base(mapObject.MapObject)
    {
        Text = mapObject.Text;
        Width = mapObject.Width;
        Height = mapObject.Height;
        // Background, border and text colours all go through ToRGBA, so alpha is kept.
        BackgroundColor = mapObject.Background.ToRGBA();
        BorderColor = mapObject.BorderColor.ToRGBA();
        // Only the left side of the view's Thickness is used, so a thickness of (2, 4, 2, 4) gives
        // a border of 2.
        BorderThickness = mapObject.BorderThickness.Left;
        Opacity = mapObject.Opacity;
        FontFamily = mapObject.FontFamily;
        FontIsBold = mapObject.FontIsBold;
        FontIsItalic = mapObject.FontIsItalic;
        FontIsUnderline = mapObject.FontIsUnderline;
        FontSize = mapObject.FontSize;
        Foreground = mapObject.Foreground.ToRGBA();
        Text = mapObject.Text;
        TextAlignment = mapObject.TextAlignment;
        IsShadowDisplayed = mapObject.IsShadowDisplayed;
    }

    /// <summary>
    /// Text is set twice in the constructor, both times from mapObject.Text.
    /// </summary>
    public string Text {
        get;
        set;
    }

    public double Width {
        get;
        set;
    }

    public double Height {
        get;
        set;
    }

    public string Foreground {
        get;
        set;
    }


    public string BackgroundColor {
        get;
        set;
    }

    public string BackgroundOpacity {
        get;
        set;
    }


    public string BorderColor {
        get;
        set;
    }

    /// <summary>
    /// A single width for all sides rather than a Thickness.
    /// </summary>
    public double? BorderThickness {
        get;
        set;
    }


    public string FontFamily {
        get;
        set;
    }

    /// <summary>
    /// Nullable like the other font values, so a missing setting can serialize as null.
    /// </summary>
    public double? FontSize {
        get;
        set;
    }

    public double? Size {
        get;
        set;
    }

    public bool? FontIsBold {
        get;
        set;
    }

    public bool? FontIsItalic {
        get;
        set;
    }

    public bool? FontIsUnderline {
        get;
        set;
    }



    public bool? IsShadowDisplayed {
        get;
        set;
    }

    /// <summary>
    /// Copied straight from the view.
    /// </summary>
    public double? Opacity {
        get;
        set;
    }

    public string TextAlignment {
        get;
        set;
    }
}
