/*
 * Does the same forwarding as for single pages, but for each child of a MultiPage<Page> container,
 * such as the tabs of a tabbed page. Each child's Appearing and Disappearing events reach that
 * child's own view model. The container page itself is not subscribed, and a page that is not a
 * MultiPage<Page> is ignored by both initialize and destroy.
 */
using System;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.UI.Navigation;

/// <summary>
/// Class for calling the <see cref="PageViewModelBase.OnAppearing"/> and <see cref="PageViewModelBase.OnDisappearing"/>
/// </summary>
internal sealed class TabbedPageViewModelAppearingCallForwarding : INavigationPageLifeCycleDelegate
{
    #region INavigationPageLifeCycleDelegate

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnInitializeAsync(Page, NavigationParameters)"/>
    public Task OnInitializeAsync(Page page, NavigationParameters navigationParameters)
    {
        if (page is MultiPage<Page> multiPage)
        {
            // Only the children present at initialization are subscribed, so a tab added later
            // gets no handlers.
            foreach (Page tabbedPage in multiPage.Children)
            {
                tabbedPage.Appearing += OnPageAppearing;
                tabbedPage.Disappearing += OnPageDisappearing;
            }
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
        if (page is MultiPage<Page> multiPage)
        {
            // This unsubscribes the children present at destroy time, so a tab removed in between
            // keeps its handlers.
            foreach (Page tabbedPage in multiPage.Children)
            {
                tabbedPage.Appearing -= OnPageAppearing;
                tabbedPage.Disappearing -= OnPageDisappearing;
            }
        }
    }

    #endregion

    private void OnPageAppearing(object? sender, EventArgs e)
    {
        // The sender is the child page, so this uses the tab's own BindingContext and not the
        // container's.
        if (sender is Page page && page.BindingContext is PageViewModelBase viewModel)
            viewModel?.OnAppearing();
    }

    private void OnPageDisappearing(object? sender, EventArgs e)
    {
        if (sender is Page page && page.BindingContext is PageViewModelBase viewModel)
            viewModel?.OnDisappearing();
    }
}
