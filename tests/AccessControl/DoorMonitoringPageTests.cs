using Lantedor.Mobile.AccessControl.Pages.ViewModels;
using Lantedor.Mobile.AccessControl.Pages.Views;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Tests.AccessControl;

/// <summary>
/// Live door monitoring, opened from the door widget: the page gets its view model.
/// </summary>
[Collection(Lantedor.Tests.Start.AppStartCollection.Name)]
public class DoorMonitoringPageTests
{
    [Fact]
    public void The_door_monitoring_page_created_by_navigation_is_bound_to_its_view_model()
    {
        var container = new DryIocContainerExtension();
        // Each service the page or its view model asks for is filled by a recording proxy that
        // answers every call.
        void Give<T>() => container.RegisterInstance(typeof(T), Recorder.Create<T>().Proxy);
        // InstanceResolver is static, so this container serves every resolution until the finally
        // block clears it.
        InstanceResolver.SetContainer(container);
        try
        {
            Give<INavigationService>();
            Give<IWorkspaceSecurityCenterClient>();
            Give<IToastMessageService>();
            Give<ILogger>();
            Give<IDeviceInfoService>();
            Give<IDeviceFeedbackService>();
            Give<ICloudConfigService>();
            container.RegisterForEventBroadcasting(typeof(AppLifeCycleEvent));
            container.Register(typeof(IThreadService), typeof(ThreadService));
            container.Register(typeof(ICommandBuilder), typeof(CommandBuilder));
            // Registering the page for navigation is what gives the resolved page its view model
            // as BindingContext.
            container.RegisterForNavigation(typeof(DoorMonitoringPage), Lantedor.Mobile.AccessControl.Pages.Pages.DoorMonitoringPage.Id);

            var page = container.Resolve(typeof(DoorMonitoringPage));

            Assert.IsType<DoorMonitoringPageViewModel>(((DoorMonitoringPage)page).BindingContext);
        }
        finally
        {
            // Cleared even on failure, so later tests in the collection never resolve from this
            // container.
            InstanceResolver.SetContainer(null);
        }
    }
}
