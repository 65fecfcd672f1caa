/*
 * Positions where a decoration line can be drawn relative to text.
 */
namespace Lantedor.Mobile.Maps.Xml;

public enum TextDecorationLocation
{
    Underline,
    OverLine,
    Strikethrough,
    Baseline
}
