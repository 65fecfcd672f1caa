/*
 * Describes a tab by its title, its icon string and a mutable selection flag.
 */
namespace Lantedor.Mobile.UI.Components;

public interface ITabItem
{
    string Title { get; }

    string IconXamlUnicode { get; }

    bool IsSelected { get; set; }
}
