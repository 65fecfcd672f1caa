/*
 * Gives the map control what it needs to draw a text written on the map: the box around it, its
 * border, opacity, font and the text itself, on top of what every map object view gives.
 */
namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The view of a text written on the map.
/// </summary>
public interface ITextMapObjectView : IMapObjectView
{
    double Width { get; }

    double Height { get; }

    Color Background { get; }

    Color BorderColor { get; }

    Thickness BorderThickness { get; }

    double Opacity { get; }

    string FontFamily { get; }

    bool FontIsBold { get; }

    bool FontIsItalic { get; }

    bool FontIsUnderline { get; }

    double FontSize { get; }

    Color Foreground { get; }

    string Text { get; }

    string TextAlignment { get; }

    bool IsShadowDisplayed { get; }
}
