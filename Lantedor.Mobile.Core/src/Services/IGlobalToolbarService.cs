using System.Windows.Input;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Icons shown in the toolbar of every page, such as the shortcut back to an ongoing call.
    /// </summary>
    public interface IGlobalToolbarService
    {
        /// <summary>
        /// Shows the icon font glyph <paramref name="icon"/> in <paramref name="color"/> on every page;
        /// tapping it runs <paramref name="command"/>. An icon already shown is replaced.
        /// </summary>
        void AddFontIcon(string icon, ICommand command, Color color);

        /// <summary>
        /// Removes the icon <paramref name="icon"/> from every page; an icon not shown is ignored.
        /// </summary>
        void RemoveIcon(string icon);
    }
}
