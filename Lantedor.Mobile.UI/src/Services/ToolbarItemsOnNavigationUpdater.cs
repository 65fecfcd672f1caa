/*
 * Keeps each page's toolbar items while it is not shown: leaving a page saves a copy of its items
 * and empties its toolbar, returning to it adds the saved items back, and destroying it drops the
 * saved copy.
 */
using System.Collections.Concurrent;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.UI.Services;

internal sealed class ToolbarItemsOnNavigationUpdater : INavigationPageLifeCycleDelegate
{
    private readonly ConcurrentDictionary<Page, IList<ToolbarItem>> _toolBarItems = new();

    public Task OnInitializeAsync(Page page, NavigationParameters navigationParameters)
    {
        // do nothing
        return Task.CompletedTask;
    }

    /// <summary>
    /// Stores the existing toolbar items.
    /// </summary>
    public void OnNavigatedFrom(Page page)
    {
        if (page is null) return;

        // A copy is taken first because the page's collection is cleared just below.
        var toolbarItems = page.ToolbarItems.ToList();
        // A newer snapshot replaces any earlier one for the same page.
        _toolBarItems.AddOrUpdate(page, toolbarItems, (pageKey, oldToolbarItems) => toolbarItems);
        page.ToolbarItems.Clear();
    }

    public void OnNavigatedTo(Page page, NavigationParameters navigationParameters)
    {
        if (page is null) return;

        if (!_toolBarItems.TryGetValue(page, out var toolBarItems))
        {
            return;
        }

        if (toolBarItems?.Any() != true)
        {
            return;
        }

        // Saved items are appended to whatever the toolbar already holds; the snapshot stays
        // stored until OnDestroy.
        foreach (var toolBarItem in toolBarItems)
        {
            page?.ToolbarItems.Add(toolBarItem);
        }
    }

    public void OnDestroy(Page page)
    {
        if (page is null) return;
        _toolBarItems.TryRemove(page, out _);
    }
}
