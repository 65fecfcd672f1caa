/*
 * Navigation parameters for the incoming-call page; the flag is passed to the call controller
 * factory.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.Pages.Calls;

public sealed class IncomingCallNavigationParameter : NavigationParameters
{
    public bool IsForPushNotificationCall { get; set; }
}
