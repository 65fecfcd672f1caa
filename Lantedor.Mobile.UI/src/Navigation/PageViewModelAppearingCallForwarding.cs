/*
 * Forwards a page's Appearing and Disappearing events to the OnAppearing and OnDisappearing
 * methods of the page's view model. Handlers are attached when the page is initialized and
 * detached in OnDestroy. The view model is read from BindingContext on each event, so a context
 * that is set or replaced after initialization is still reached. Pages whose context is not a
 * PageViewModelBase are ignored.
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
internal sealed class PageViewModelAppearingCallForwarding : INavigationPageLifeCycleDelegate
{
    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnInitializeAsync(Page, NavigationParameters)"/>
    public Task OnInitializeAsync(Page page, NavigationParameters navigationParameters)
    {
        if (page != null)
        {
            // += does not check for duplicates, so initializing the same page twice without a
            // destroy in between would call the view model twice for each event.
            page.Appearing += OnPageAppearing;
            page.Disappearing += OnPageDisappearing;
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
        if (page != null)
        {
            page.Appearing -= OnPageAppearing;
            page.Disappearing -= OnPageDisappearing;
        }
    }

    private void OnPageAppearing(object? sender, EventArgs e)
    {
        // A null sender or a BindingContext of another type turns the event into a no-op.
        if (sender is Page page && page.BindingContext is PageViewModelBase viewModel)
            viewModel.OnAppearing();
    }

    private void OnPageDisappearing(object? sender, EventArgs e)
    {
        if (sender is Page page && page.BindingContext is PageViewModelBase viewModel)
            viewModel.OnDisappearing();
    }
}
