using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.General.Pages;
using Lantedor.Mobile.General.Pages.ViewModels;
using Lantedor.Mobile.General.PersistentSettings;
using Lantedor.Mobile.General.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.SecurityCenterMobile.Common.Services.Role.RoleAdvancedSettingsService;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.General;

/// <summary>The alarm service and alarm list page of the general module on a signed-in session.</summary>
internal static class AlarmPages
{
    public static readonly Guid ForcedDoor = Guid.Parse("a1a70000-0000-4000-8000-000000000001");
    public static readonly Guid Warehouse = Guid.Parse("a1a70000-0000-4000-8000-000000000002");

    public static AlarmService Service(GeneralSession session)
    {
        var container = new DryIocContainerExtension();
        container.Register(typeof(IGenericReportResultsParser<>), typeof(GenericReportResultsParser<>));
        return new AlarmService(session.Client, new ReportResultsService(session.Client, container, NullLogger<ReportResultsService>.Instance),
            new RoleAdvancedSettingsService(session.Client), NullLogger<AlarmService>.Instance);
    }

    public static AlarmReportPageViewModel Page(GeneralSession session, AlarmService alarms, bool activeOnly) =>
        new(null, session.Commands, alarms, session.Client, session.Claims,
            new GeneralPersistentSettings(new PersistentStorageService(Directory.CreateTempSubdirectory().FullName)) { ShowActiveAlarmsOnly = activeOnly },
            new SessionData(), session, session, session.Threads, NullLogger<AlarmReportPageViewModel>.Instance);

    public static async Task<int> TriggerAsync(GeneralSession session, Guid alarm)
    {
        var widget = new AlarmWidgetViewModel(session.Client, session, null, session.Claims, session, NullLogger<AlarmWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(await session.Client.GetEntityAsync<IAlarmEntity>(alarm), null);
        Assert.True(widget.CanTrigger);
        var alarms = Service(session);
        var triggered = new TaskCompletionSource();
        alarms.Triggered += (_, _) => triggered.TrySetResult();
        await widget.TriggerCommand.ExecuteAsync();
        // The trigger's event is in before a page opens, so no reload from it races the page's own steps.
        await triggered.Task.WaitAsync(TimeSpan.FromSeconds(5));
        return (await alarms.QueryAlarmsAsync([alarm], true)).Max(instance => instance.InstanceId);
    }
}

/// <summary>
/// The alarm list against the stand-in: the list shows the active instances, one picked in multi-select is
/// acknowledged alone, acknowledging all empties the active list while the full list keeps them.
/// </summary>
public sealed class AlarmListTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    [Fact]
    public async Task The_active_list_acknowledges_the_selection_then_all()
    {
        var warehouse = await AlarmPages.TriggerAsync(session, AlarmPages.Warehouse);
        var alarms = AlarmPages.Service(session);
        var page = AlarmPages.Page(session, alarms, activeOnly: true);
        await page.InitializeAsync(null);
        Assert.True(page.CanAcknowledgeAlarms);
        var listed = await Listed(page, warehouse, 1);
        Assert.Equal("Forced door alarm", listed.Last().Instance.AlarmName);

        page.ToggleMultiSelectCommand.Execute();
        await page.SelectCommand.ExecuteAsync(listed.First());
        await page.AcknowledgeSelectionAsync();
        await Listed(page, 1);

        await page.AcknowledgeAllAsync();
        await Listed(page);

        var all = AlarmPages.Page(session, alarms, activeOnly: false);
        await all.InitializeAsync(null);
        Assert.All(await Listed(all, warehouse, 1), item => Assert.Equal("Acknowledged", item.Instance.State));
    }

    // The page also reloads its list when the server's alarm events come in, here on the event
    // channel's thread (the app runs both on its UI thread): the list is read once it holds the
    // instances asked for.
    private static async Task<AlarmItem[]> Listed(AlarmReportPageViewModel page, params int[] instanceIds)
    {
        AlarmItem[] listed = null;
        await Lantedor.Tests.Application.SettingsAndDiagnosticsTests.WaitUntil(() =>
        {
            try
            {
                listed = page.Results.Cast<AlarmItem>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            return listed.Select(item => item.InstanceId).SequenceEqual(instanceIds);
        });
        return listed;
    }
}

/// <summary>
/// An alarm instance against the stand-in: an alarm triggered from its widget opens in the alarm list as a
/// notification opens it, and its instance widget puts it under investigation, then acknowledges it.
/// </summary>
public sealed class AlarmInstanceTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    [Fact]
    public async Task A_triggered_alarm_opens_from_its_notification_and_is_investigated_then_acknowledged()
    {
        var instanceId = await AlarmPages.TriggerAsync(session, AlarmPages.ForcedDoor);
        var alarms = AlarmPages.Service(session);
        var page = AlarmPages.Page(session, alarms, activeOnly: true);
        await page.InitializeAsync(new AlarmReportParameters { InstanceId = instanceId, DirectNavigation = true });
        var opened = Assert.Single(page.Results.Cast<AlarmItem>(), item => item.IsSelected);
        Assert.Equal(instanceId, opened.InstanceId);

        var widget = new AlarmInstanceWidgetViewModel(session.Client, session, null, alarms, session.Claims, session, session.Threads,
            NullLogger<AlarmInstanceWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(opened.Instance, null);
        Assert.Equal("admin", widget.SourceName);
        Assert.True(widget.CanInvestigate);

        await widget.InvestigateCommand.ExecuteAsync();
        Assert.Equal("Investigating", widget.Instance.State);
        Assert.False(widget.CanInvestigate);

        await widget.AcknowledgeCommand.ExecuteAsync();
        Assert.True(widget.IsAcknowledged);
        Assert.Equal("admin", widget.Instance.AcknowledgedByName);
    }
}
