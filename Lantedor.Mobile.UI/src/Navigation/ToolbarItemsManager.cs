using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Navigation;

/// <summary>
/// Class for handling the <see cref="ToolbarItem"/> for better memory management.
/// </summary>
internal sealed class ToolbarItemsManager : INavigationPageLifeCycleDelegate
{
    /// <summary>
    /// Dictionary of <see cref="ToolbarItem"/> per current page.
    /// </summary>
    /// <remarks>
    /// This is kept in order to unset parent references for each toolbar item and then they can be
    /// properly garbage collected.
    /// see: https://github.com/dotnet/maui/issues/9849
    /// see: https://github.com/dotnet/maui/issues/9864
    /// </remarks>
    private readonly ConcurrentDictionary<Page, IList<ToolbarItem>> _toolBarItems = new ConcurrentDictionary<Page, IList<ToolbarItem>>();

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnInitializeAsync(Page, NavigationParameters)"/>
    public Task OnInitializeAsync(Page page, NavigationParameters navigationParameters)
    {
        if (page == null)
            return Task.CompletedTask;

        // A snapshot, so items later added to or removed from the page do not change what
        // OnDestroy cleans up.
        var toolbarItems = page.ToolbarItems.ToList();
        // A second initialization of the same page replaces the stored list rather than merging.
        _toolBarItems.AddOrUpdate(page, toolbarItems, (pageKey, oldToolbarItems) => toolbarItems);

        foreach(var toolBarItem in toolbarItems.OfType<ExtendedToolbarItem>())
        {
            // Only ExtendedToolbarItem instances get visibility changes enabled; plain items are
            // only stored.
            toolBarItem.VisibilityChangeEnabled = true;
        }

        return Task.CompletedTask;
    }

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnNavigatedFrom(Page)"/>
    public void OnNavigatedFrom(Page page)
    {
    }

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnNavigatedTo(Page, NavigationParameters)"/>
    public void OnNavigatedTo(Page page, NavigationParameters navigationParameters)
    {
    }

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnDestroy(Page)"/>
    public void OnDestroy(Page page)
    {
        if (page == null)
            return;

        // TryRemove makes cleanup run once per page; a page never initialized or already destroyed
        // does nothing.
        if (_toolBarItems.TryRemove(page, out var toolBarItems))
        {
            foreach (var toolbarItem in toolBarItems)
            {
                if (toolbarItem is IDestructible destructibleToolbarItem)
                {
                    destructibleToolbarItem.Destroy();
                }
                // Destroy runs first, then parent and binding context are cleared so the item no
                // longer references the page or its view model.
                toolbarItem.Parent = null;
                toolbarItem.BindingContext = null;
            }
        }
    }
}
