using Lantedor.Client.Enums;

namespace Lantedor.Mobile.UI;

/// <summary>
/// The glyph of an icon in the application's icon font, as code asks for it.
/// </summary>
public static class IconsExtensions
{
    /// <summary>
    /// Gets the glyph of <paramref name="icon"/> (null for <see cref="Icons.none"/>). Phones and
    /// tablets use the same icon font, so <paramref name="isTabletMode"/> gives the same glyph.
    /// </summary>
    public static string GetIcon(this Icons icon, bool isTabletMode = true) => IconExtension.GetIcon(icon);
}
