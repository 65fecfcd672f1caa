/*
 * Supplies a tab's title, its icon string and the view it shows.
 */
namespace Lantedor.Mobile.UI.Components;

public interface ITabItemSource
{
    string Title { get; }

    string IconXamlUnicode { get; }

    IView GetView();
}
