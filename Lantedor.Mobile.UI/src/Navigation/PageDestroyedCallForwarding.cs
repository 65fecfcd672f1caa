using System.Threading.Tasks;

using Microsoft.Maui.Controls;

using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.UI.Services;

namespace Lantedor.Mobile.UI.Navigation;

/// <summary>
/// Class for calling the destroy method of the <see cref="IElementCleanupService"/>
/// </summary>
/// <param name="elementCleanupService">The instance of the <see cref="IElementCleanupService"/></param>
internal sealed class PageDestroyedCallForwarding(IElementCleanupService elementCleanupService) : INavigationPageLifeCycleDelegate
{
    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnDestroy(Page)"/>
    public void OnDestroy(Page page) => elementCleanupService.Destroy(page);

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnInitializeAsync(Page, NavigationParameters)"/>
    public Task OnInitializeAsync(Page page, NavigationParameters navigationParameters) => Task.CompletedTask;

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnNavigatedFrom(Page)"/>
    public void OnNavigatedFrom(Page page)
    {
    }

    /// <inheritdoc cref="INavigationPageLifeCycleDelegate.OnNavigatedTo(Page, NavigationParameters)"/>
    public void OnNavigatedTo(Page page, NavigationParameters navigationParameters)
    {
    }
}
