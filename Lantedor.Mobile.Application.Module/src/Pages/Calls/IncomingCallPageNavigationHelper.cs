using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Application.Pages.Calls;

using System;
using System.Threading.Tasks;

/// <summary>
/// Provides extension methods for navigating to the incoming call page.
/// </summary>
public static class IncomingCallPageNavigationHelper
{
    /// <summary>
    /// Navigates to the incoming call page.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="isPushNotification">Indicates whether the call is triggered by a push notification.</param>
    /// <param name="onException">Action to be invoked when an exception occurs during navigation.</param>
    public static void NavigateToIncomingCallPage(this INavigationService navigationService, bool isPushNotification, Action<Exception> onException)
    {
        // The push flag travels inside the parameter object, so the incoming call page can tell
        // push-triggered calls apart; keep this identical to the awaited overload.
        NavigationParameters navigationParameter = new IncomingCallNavigationParameter()
        {
            IsForPushNotificationCall = isPushNotification
        };

        // The navigation task is not awaited, so this method returns before navigation finishes
        // and the caller cannot catch its errors; onException is the only route for failures.
        navigationService.NavigateAsync(Pages.IncomingCallPage.Id, navigationParameter).OnException(onException).FireAndForget();
    }

    /// <summary>
    /// Navigates to the incoming call page asynchronously.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="isPushNotification">Indicates whether the call is triggered by a push notification.</param>
    public static async Task NavigateToIncomingCallPageAsync(this INavigationService navigationService, bool isPushNotification)
    {
        NavigationParameters navigationParameter = new IncomingCallNavigationParameter()
        {
            IsForPushNotificationCall = isPushNotification
        };

        // Awaiting here lets navigation exceptions reach the caller.
        await navigationService.NavigateAsync(Pages.IncomingCallPage.Id, navigationParameter);
    }
}
