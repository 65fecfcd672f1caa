using System.Net;
using Lantedor.Mobile.AccessControl.Pages;
using Lantedor.Mobile.AccessControl.Pages.ViewModels;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.AccessControl;

/// <summary>
/// The override of a door's unlock schedule: the window the page offers, the duration a relative
/// override lasts, and how it is sent to servers before and from 5.10.
/// </summary>
public class OverrideDoorScheduleTests
{
    /// <summary>
    /// Toasts holds the message of each toast, the first argument of its call.
    /// </summary>
    private sealed record Page(OverrideDoorSchedulePageViewModel ViewModel, Recorder Door, Recorder Navigation, List<string> Toasts);

    /// <summary>
    /// A null existing override stands for a door that has none. The server version decides how a
    /// save is sent.
    /// </summary>
    private static async Task<Page> OpenAsync(Version serverVersion, IAutoUnlockOverride existing = null)
    {
        var (door, doorCalls) = Recorder.Create<IDoorEntity>();
        doorCalls.Answers[nameof(IDoorEntity.GetAutoUnlockOverrideAsync)] = _ => Task.FromResult(existing);
        var (client, clientCalls) = Recorder.Create<IWorkspaceSecurityCenterClient>();
        // Recorders key on member names, so the property is answered through its getter's name.
        clientCalls.Answers["get_SecurityCenterVersion"] = _ => serverVersion;
        // Every save succeeds unless a test answers UpdateAsync otherwise.
        clientCalls.Answers["UpdateAsync"] = _ => Task.FromResult<IRestResponse>(new RestResponse(HttpStatusCode.OK));
        var (navigation, navigationCalls) = Recorder.Create<INavigationService>();
        var (toasts, toastCalls) = Recorder.Create<IToastMessageService>();

        var viewModel = new OverrideDoorSchedulePageViewModel(navigation, toasts, client, new ThreadService(), NullLogger.Instance, new CommandBuilder());
        await viewModel.InitializeAsync(new OverrideDoorScheduleParameters { Door = door });
        return new Page(viewModel, doorCalls, navigationCalls, toastCalls.Calls.Select(call => (string)call.Args[0]).ToList());
    }

    [Fact]
    public async Task A_door_without_override_offers_a_locked_five_minute_window_up_to_a_thousand_days_ahead()
    {
        var page = (await OpenAsync(new Version(5, 12))).ViewModel;

        Assert.True(page.IsLocked);
        Assert.False(page.CanRemoveOverride);
        Assert.Equal(TimeSpan.FromMinutes(5), page.EndDate - page.StartDate);
        Assert.Equal((5, DurationUnit.Minutes), (page.SelectedDurationValue, page.SelectedDurationUnit));
        // Relative durations run from 1 to 99 of the chosen unit.
        Assert.Equal(Enumerable.Range(1, 99), page.DurationValues);
        // MaximumDate lies 1000 days after the page was opened. DateTime.Now is read later, so the
        // difference falls slightly under 1000.
        Assert.InRange((page.MaximumDate - DateTime.Now).TotalDays, 999.9, 1000);

        // A start moved past the end pushes the end five minutes after it; an end equal to the start stays.
        page.StartDate = page.EndDate.AddHours(1);
        Assert.Equal(page.StartDate.AddMinutes(5), page.EndDate);
        // The end is moved two hours out first, so that setting the start equal to it does not
        // pass it.
        page.EndDate = page.StartDate.AddHours(2);
        page.StartDate = page.EndDate;
        Assert.Equal(page.StartDate, page.EndDate);
    }

    /// <summary>
    /// Version compares numerically, so 5.9 is before 5.10 and takes the older call.
    /// </summary>
    [Theory]
    [InlineData(5, 12, DurationUnit.Hours, 2, "AddAutoUnlockOverrideAsync")]
    [InlineData(5, 9, DurationUnit.Minutes, 45, "SetAutoUnlockOverrideAsync")]
    public async Task An_unlock_starting_now_lasts_the_chosen_duration_and_reaches_the_server_by_its_version(int major, int minor, DurationUnit unit, int value, string sentThrough)
    {
        var page = await OpenAsync(new Version(major, minor));
        page.ViewModel.SetUnlockedStateCommand.Execute();
        page.ViewModel.StartingNowCommand.Execute();
        page.ViewModel.SelectedDurationUnit = unit;
        page.ViewModel.SelectedDurationValue = value;
        // Taken after the last setting, so a start fixed at save time falls after it. The
        // one-second margin absorbs clock resolution.
        var before = DateTime.UtcNow;

        page.ViewModel.SaveCommand.Execute();

        // Exactly one call through the version's method, and its first argument is the override
        // sent.
        var sent = (IAutoUnlockOverride)Assert.Single(page.Door.CallsTo(sentThrough))[0];
        Assert.True(sent.IsUnlocking);
        // For example, 2 hours gives an end 02:00:00 after the start.
        Assert.Equal(unit == DurationUnit.Hours ? TimeSpan.FromHours(value) : TimeSpan.FromMinutes(value), sent.End - sent.Start);
        Assert.InRange(sent.Start, before.AddSeconds(-1), DateTime.UtcNow);
        Assert.Single(page.Navigation.CallsTo(nameof(INavigationService.GoBackAsync)));
        Assert.Empty(page.Toasts);
    }

    [Fact]
    public async Task A_save_the_server_refuses_keeps_the_page_open_and_shows_an_error()
    {
        var (door, _) = Recorder.Create<IDoorEntity>();
        var (client, clientCalls) = Recorder.Create<IWorkspaceSecurityCenterClient>();
        clientCalls.Answers["get_SecurityCenterVersion"] = _ => new Version(5, 12);
        // A BadRequest answer is how the server refuses the save.
        clientCalls.Answers["UpdateAsync"] = _ => Task.FromResult<IRestResponse>(new RestResponse(HttpStatusCode.BadRequest));
        var (navigation, navigationCalls) = Recorder.Create<INavigationService>();
        var (toasts, toastCalls) = Recorder.Create<IToastMessageService>();
        var viewModel = new OverrideDoorSchedulePageViewModel(navigation, toasts, client, new ThreadService(), NullLogger.Instance, new CommandBuilder());
        await viewModel.InitializeAsync(new OverrideDoorScheduleParameters { Door = door });

        viewModel.SaveCommand.Execute();

        Assert.Empty(navigationCalls.CallsTo(nameof(INavigationService.GoBackAsync)));
        Assert.Single(toastCalls.CallsTo(nameof(IToastMessageService.DisplayLongToast)));
    }

    [Fact]
    public async Task An_existing_lock_override_is_shown_and_can_be_removed()
    {
        var start = DateTime.UtcNow.AddHours(1);
        // A lock, not an unlock, starting in an hour and lasting three, held in UTC.
        var existing = new DoorEntity.AutoUnlockOverride { IsUnlocking = false, Start = start, End = start.AddHours(3) };
        var page = await OpenAsync(new Version(5, 12), existing);

        Assert.True(page.ViewModel.CanRemoveOverride);
        Assert.True(page.ViewModel.IsLocked);
        // Shown in local time. The earliest date offered is the override's own start, not now.
        Assert.Equal(start.ToLocalTime(), page.ViewModel.StartDate);
        Assert.Equal(start.ToLocalTime(), page.ViewModel.MinimumDate);
        Assert.Equal(TimeSpan.FromHours(3), page.ViewModel.EndDate - page.ViewModel.StartDate);

        page.ViewModel.RemoveOverrideCommand.Execute();
        Assert.Single(page.Door.CallsTo(nameof(IDoorEntity.DeleteAutoUnlockOverrideAsync)));
        Assert.Single(page.Navigation.CallsTo(nameof(INavigationService.GoBackAsync)));
    }
}
