using System.Collections.ObjectModel;
using System.Reflection;
using Lantedor.Mobile.Application.Events;
using Lantedor.Mobile.Application.Pages.Flyout.ViewModels;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Pages;
using Lantedor.Mobile.General.Pages.Favorites;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Application;

/// <summary>
/// Opening the app from a link, and the side menu built from the pages the modules contribute.
/// </summary>
public sealed class LinkAndFlyoutTests
{
    /// <summary>The client, signed in or not; the workspace with its pages.</summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Served for IsLoggedOn. A link received while false is kept, not handled.
        /// </summary>
        public bool IsLoggedOn;
        /// <summary>
        /// Served as the workspace's pages. Changes to it reach the side menu as they happen.
        /// </summary>
        public ObservableCollection<IPage> Pages = [];

        /// <summary>
        /// Matched by getter name, so one class fakes both the client and the workspace.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name switch
        {
            "get_IsLoggedOn" => IsLoggedOn,
            "get_Pages" => Pages,
            _ => targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null,
        };
    }

    private sealed class CameraLinks : ILinkHandler
    {
        public List<string> Handled { get; } = [];

        public Task<bool> TryHandleAsync(string path)
        {
            Handled.Add(path);
            // Every path is recorded, including one the handler declines.
            return Task.FromResult(path.StartsWith("camera/"));
        }
    }

    [Fact]
    public async Task App_links_reach_the_handlers_once_signed_in_and_a_link_received_before_is_replayed_after_sign_in()
    {
        var container = new DryIocContainerExtension();
        var handler = new CameraLinks();
        // Joins the handler to the link handlers the service consults.
        container.RegisterForAggregation<ILinkHandler>(_ => handler);
        var client = DispatchProxy.Create<IWorkspaceSecurityCenterClient, Fake>();
        var links = new LinkHandlerService(new AggregatedServiceAddedEvent(), client, NullLogger.Instance, new SessionData(), new ServiceLocator(container));

        // Received before sign-in, so the link is saved and no handler sees it yet.
        await links.HandleLinkAsync("com.lantedor.platformmobile://mobile/camera/0d3c6a51-0000-0000-0000-000000000001");
        Assert.Empty(handler.Handled);

        ((Fake)client).IsLoggedOn = true;
        await links.ProcessSavedLinkAsync();
        // The saved link is replayed only once. A second pass finds nothing.
        await links.ProcessSavedLinkAsync();
        // Handlers get the path without scheme and host.
        Assert.Equal(["camera/0d3c6a51-0000-0000-0000-000000000001"], handler.Handled);

        // Only the app's own scheme with host "mobile" reaches the handlers. Both are matched
        // case-insensitively.
        await links.HandleLinkAsync("https://mobile/camera/x");
        await links.HandleLinkAsync("com.lantedor.platformmobile://other/camera/x");
        await links.HandleLinkAsync("COM.LANTEDOR.PLATFORMMOBILE://MOBILE/alarm/1");
        Assert.Equal(["camera/0d3c6a51-0000-0000-0000-000000000001", "alarm/1"], handler.Handled);
    }

    /// <summary>The alarms waiting, counted for the alarm report page.</summary>
    public class Alarms : DispatchProxy, IPageItemCountProvider
    {
        public event EventHandler<ItemCountChangedArgs> ItemCountChanged;

        /// <summary>
        /// Raises the count change, as the alarm service does when alarms arrive.
        /// </summary>
        public void Set(int count) => ItemCountChanged?.Invoke(this, new ItemCountChangedArgs(count));

        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }

    /// <summary>
    /// A second page under Alerts, so the group has two members.
    /// </summary>
    private sealed class OtherAlertsPage() : PageDescriptor(PageContexts.MainMenu)
    {
        public static readonly Guid Id = Guid.NewGuid();
        public override Guid Parent => PageGroups.Alerts;
        public override Guid UniqueId => Id;
        public override string Title => "Other alerts";
        public override int Priority => 2;
        public override Type PageType => typeof(ContentPage);
    }

    [Fact]
    public void The_side_menu_lists_the_modules_pages_groups_pages_sharing_a_parent_and_shows_item_counts()
    {
        var alarms = DispatchProxy.Create<IAlarmService, Alarms>();
        // Registered on the shared container, where the alarm count is looked up.
        InstanceResolver.ContainerRegistry.RegisterInstance(typeof(IAlarmService), alarms);
        var workspace = DispatchProxy.Create<IWorkspace, Fake>();
        var pages = ((Fake)workspace).Pages;
        var menu = new FlyoutContentViewModel(workspace, null, new FlyoutItemFactory(), NullLogger<FlyoutContentViewModel>.Instance, null,
            new ApplicationBootstrapService(), new FlyoutNavigationRequestEvent(), new CommandBuilder());

        pages.Add(new PageGroupDescriptor(PageGroups.Alerts, PageContexts.MainMenu, "Alerts", default));
        pages.Add(new FavoritesPageDescriptor(PageContexts.MainMenu));
        pages.Add(new AlarmReportPageDescriptor(PageContexts.MainMenu));
        // A group with one page is not shown, and its page stays at the top level. The order is
        // not under test.
        Assert.Equal(new[] { FavoritesPageDescriptor.Id, AlarmReportPageDescriptor.Id }.Order(), menu.FlyoutRoot.ChildItems.Select(item => item.Id).Order());

        pages.Add(new OtherAlertsPage());
        var alerts = Assert.Single(menu.FlyoutRoot.ChildItems, item => item.Id == PageGroups.Alerts);
        Assert.Equal(2, alerts.ChildItems.Count);
        // With a second member the group appears and the alarm report moves into it.
        Assert.DoesNotContain(menu.FlyoutRoot.ChildItems, item => item.Id == AlarmReportPageDescriptor.Id);

        ((Alarms)alarms).Set(3);
        Assert.Equal(3, alerts.ChildItems.Single(item => item.Id == AlarmReportPageDescriptor.Id).ItemCount);

        // Index 3 is the other alerts page. Group, favorites and alarm report come before it.
        pages.RemoveAt(3);
        Assert.Contains(menu.FlyoutRoot.ChildItems, item => item.Id == AlarmReportPageDescriptor.Id);
        // Back to one member, the group dissolves and the alarm report returns to the top level.
        Assert.DoesNotContain(menu.FlyoutRoot.ChildItems, item => item.Id == PageGroups.Alerts);
    }

    private sealed class AlertsPage(string title) : PageDescriptor(PageContexts.MainMenu)
    {
        public override Guid Parent => PageGroups.Alerts;
        public override Guid UniqueId { get; } = Guid.NewGuid();
        public override string Title => title;
        public override int Priority => 3;
        public override Type PageType => typeof(ContentPage);
    }

    [Fact]
    public void A_third_page_of_a_group_joins_it_and_a_group_taken_apart_forms_again()
    {
        var workspace = DispatchProxy.Create<IWorkspace, Fake>();
        var pages = ((Fake)workspace).Pages;
        var menu = new FlyoutContentViewModel(workspace, null, new FlyoutItemFactory(), NullLogger<FlyoutContentViewModel>.Instance, null,
            new ApplicationBootstrapService(), new FlyoutNavigationRequestEvent(), new CommandBuilder());
        var (first, second, third) = (new AlertsPage("First alerts"), new AlertsPage("Second alerts"), new AlertsPage("Third alerts"));

        pages.Add(new PageGroupDescriptor(PageGroups.Alerts, PageContexts.MainMenu, "Alerts", default));
        pages.Add(first);
        pages.Add(second);
        pages.Add(third);
        var alerts = Assert.Single(menu.FlyoutRoot.ChildItems);
        Assert.Equal(PageGroups.Alerts, alerts.Id);
        Assert.Equal(3, alerts.ChildItems.Count);

        pages.Remove(third);
        pages.Remove(second);
        // The last page left takes the group's place at the top level.
        Assert.Equal(first.UniqueId, Assert.Single(menu.FlyoutRoot.ChildItems).Id);

        // A second member forms the group again.
        pages.Add(second);
        alerts = Assert.Single(menu.FlyoutRoot.ChildItems);
        Assert.Equal(PageGroups.Alerts, alerts.Id);
        Assert.Equal(2, alerts.ChildItems.Count);
    }
}
