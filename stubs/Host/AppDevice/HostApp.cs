// Stands in for the phone and MAUI's Android platform: the app as the Android head runs it (its AndroidApp), exiting on a double back press.
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Common;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The app with the phone's back-button exit: a first back press at the first page shows a toast,
/// a second one within two seconds asks the app to close.
/// </summary>
public sealed class HostApp : App, IBackButtonExitApp
{
    private static readonly TimeSpan PressedBackTimeOut = TimeSpan.FromSeconds(2);

    private readonly IToastMessageService _toastMessageService;
    private readonly IAnalyticsService _analyticsService;
    private readonly KillAppRequestEvent _killAppRequestEvent;
    private bool _pressedBackOnce;

    public HostApp()
    {
        _toastMessageService = InstanceResolver.Resolve<IToastMessageService>();
        _analyticsService = InstanceResolver.Resolve<IAnalyticsService>();
        _killAppRequestEvent = InstanceResolver.Resolve<KillAppRequestEvent>();
    }

    public void ExitApp()
    {
        if (_pressedBackOnce)
        {
            _analyticsService.TrackEvent("KillAndroidAppOnDoubleBack", null);
            _killAppRequestEvent.Publish(false);
        }

        _pressedBackOnce = true;
        _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_MESSAGE_INFO_PRESS_BACK_TWICE_TO_EXIT"));
        Dispatcher.DispatchDelayed(PressedBackTimeOut, () => _pressedBackOnce = false);
    }
}
