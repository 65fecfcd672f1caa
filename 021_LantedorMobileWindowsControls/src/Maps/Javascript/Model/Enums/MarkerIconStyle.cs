namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;
/// <summary>
/// Overall marker frame drawn around the glyph.
/// </summary>
public enum MarkerIconStyle
{
    Default,
    Blank,
    Pinned
}
