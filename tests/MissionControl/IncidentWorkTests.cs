/*
 * Covers incident work in two ways. Against the shared session server, IncidentApiService lists
 * and filters incidents, takes ownership, changes state, comments, releases, triggers, hears live
 * events and transfers. Against Recorder fakes, the tests build IncidentProvider and
 * IncidentFilterPageViewModel directly. The live-event tests open an IncidentEventsReceiver and
 * keep sending comments until one is heard, because the event stream connects in the background.
 * The server tests change the incidents they touch, so what they see depends on the server's state
 * when they run.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.PersistentSettings;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.Tests.General;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.MissionControl;

/// <summary>
/// Incidents listed, filtered, worked on and triggered through the incident manager role of the
/// Security Center stand-in, with the module's own API services.
/// </summary>
public sealed class IncidentWorkTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    /// <summary>
    /// Fixed ids the tests expect the server to hold: one incident, two users and two incident
    /// states. Admin is the expected owner after taking ownership; Guard receives the transfer.
    /// </summary>
    private static readonly Guid DoorForced = new("1c000000-0000-4000-8000-000000000001");
    private static readonly Guid Admin = new("e5e70000-0000-4000-8000-000000000001");
    private static readonly Guid Guard = new("e5e70000-0000-4000-8000-000000000005");
    private static readonly Guid New = new("775a9416-be54-4628-806e-80daf4dbae65");
    private static readonly Guid InProgress = new("fd980618-2310-4011-b10e-4c8c73e39750");

    /// <summary>
    /// Each call builds its own factory, services and cache.
    /// </summary>
    private IncidentApiService Api()
    {
        var factory = new MissionControlQueryServiceFactory(session.Client, session, new NoFlags(), NullLoggerFactory.Instance);
        return new IncidentApiService(new IncidentStateService(factory), new AvailableFeaturesService(new InMemoryCache(), factory), factory,
            NullLogger<IncidentApiService>.Instance);
    }

    [Fact]
    public async Task My_incidents_are_listed_and_filtered_by_state()
    {
        var api = Api();

        // The first value says whether the list is complete; asking for up to 20 is expected to
        // return them all.
        var (done, all) = await api.GetIncidents(new IncidentRequestArgs { NbIncidentToDownload = 20 });
        // The filter holds only the New state, taken from the server's own state list so the State
        // objects come from the service itself.
        var filter = new IncidentFilterData { States = new HashSet<State>((await new IncidentStateService(
            new MissionControlQueryServiceFactory(session.Client, session, new NoFlags(), NullLoggerFactory.Instance)).GetStatesAsync()).Where(s => s.Id == New)) };
        var (_, fresh) = await api.GetIncidents(new IncidentRequestArgs { NbIncidentToDownload = 20, IncidentFilterData = filter });

        Assert.True(done);
        Assert.Contains(all, incident => incident.Id == DoorForced);
        Assert.NotEmpty(fresh);
        Assert.All(fresh, incident => Assert.Equal(New, incident.StateId));
        // The unfiltered list is strictly longer, so the filter actually removed incidents.
        Assert.True(all.Count > fresh.Count);
    }

    [Fact]
    public async Task An_incident_is_taken_moved_on_commented_released_and_a_new_one_triggered()
    {
        var api = Api();

        // Taking ownership makes the session's user, Admin, the owner.
        var taken = await api.SendIncidentCommand(new TakeOwnershipCommand(DoorForced));
        Assert.Equal(Admin, taken?.OwnerId);
        var moved = await api.SendIncidentCommand(new ChangeStateCommand(DoorForced, InProgress));
        Assert.Equal(InProgress, moved?.StateId);
        Assert.NotNull(await api.SendIncidentCommand(new AddCommentCommand(DoorForced, "Guard on site")));
        var released = await api.SendIncidentCommand(new ReleaseOwnershipCommand(DoorForced));
        // Release clears the owner but, as the next check shows, keeps the InProgress state.
        Assert.Null(released?.OwnerId);
        Assert.Equal(InProgress, (await api.GetIncident(DoorForced))?.StateId);

        // Triggering an incident type at a location creates a new incident, and that incident can
        // be fetched back by its id.
        var triggered = await api.SendCommand(new TriggerIncidentCommand(new Guid("7e9e0000-0000-4000-8000-000000000001"), new IncidentLocation(new Guid("d0000000-0000-4000-8000-000000000001")), comment: "Seen on patrol"));
        Assert.NotNull(triggered);
        Assert.Equal(triggered.Id, (await api.GetIncident(triggered.Id))?.Id);
    }

    [Fact]
    public async Task A_comment_on_an_incident_comes_back_live_on_the_incident_event_stream()
    {
        var api = Api();
        var received = new TaskCompletionSource<IncidentEvent>();
        var receiver = new IncidentEventsReceiver(session.Client, NullLogger<IncidentEventsReceiver>.Instance);
        receiver.IncidentEventReceived += (_, incidentEvent) =>
        {
            // Only CommentAdded events complete the task; any other event is ignored.
            if (incidentEvent.Type == IncidentEventType.CommentAdded) received.TrySetResult(incidentEvent);
        };

        // The stream opens in the background; comments are sent until one is heard back.
        for (var i = 0; i < 20 && !received.Task.IsCompleted; i++)
        {
            await api.SendIncidentCommand(new AddCommentCommand(DoorForced, "Checking cameras"));
            // WhenAny returns on whichever comes first, the event or 250 ms. Twenty rounds give
            // about five seconds before the final one-second wait fails.
            await Task.WhenAny(received.Task, Task.Delay(250));
        }

        // The heard event carries the id of the commented incident.
        Assert.Equal(DoorForced, (await received.Task.WaitAsync(TimeSpan.FromSeconds(1))).IncidentId);
    }

    [Fact]
    public async Task A_transfer_reaches_the_user_who_gives_the_incident_away()
    {
        var api = Api();
        // A freshly triggered incident is transferred, so DoorForced stays with its user for the
        // other tests.
        var incident = (await api.SendCommand(new TriggerIncidentCommand(new Guid("7e9e0000-0000-4000-8000-000000000001"), new IncidentLocation(new Guid("d0000000-0000-4000-8000-000000000001"))))).Id;
        var heard = new TaskCompletionSource();
        var altered = new TaskCompletionSource<IncidentEvent>();
        var receiver = new IncidentEventsReceiver(session.Client, NullLogger<IncidentEventsReceiver>.Instance);
        receiver.IncidentEventReceived += (_, incidentEvent) =>
        {
            // Any event shows the stream is open; only a RecipientAlteredEvent completes the
            // transfer wait.
            heard.TrySetResult();
            if (incidentEvent is RecipientAlteredEvent) altered.TrySetResult(incidentEvent);
        };

        // The stream opens in the background; comments are sent until one is heard back.
        for (var i = 0; i < 20 && !heard.Task.IsCompleted; i++)
        {
            await api.SendIncidentCommand(new AddCommentCommand(incident, "Handing over"));
            await Task.WhenAny(heard.Task, Task.Delay(250));
        }

        // Sent only after an event has been heard, so the recipient change is not missed while the
        // stream is still connecting.
        await api.SendIncidentCommand(new TransferIncidentCommand(incident, new HashSet<Guid> { Guard }));

        Assert.Equal(incident, (await altered.Task.WaitAsync(TimeSpan.FromSeconds(5))).IncidentId);
        // Looked up again on the event, it is no longer the giver's: the list drops it.
        Assert.Null(await api.GetIncident(incident));
    }

    [Fact]
    public async Task Loading_all_incidents_moves_on_past_a_page_of_closed_incidents()
    {
        // An incident in the Closed state; the provider leaves it out of the list it returns.
        var closed = new Incident(Guid.NewGuid(), "Closed", Guid.Empty, "", "1", StateGuids.Closed, Guid.Empty, null,
            DateTime.UtcNow, Guid.Empty, "", null, null, null, null, null, new List<Guid>(), new List<Guid>(), default);
        var (service, calls) = Recorder.Create<IMCIncidentApiService>();
        var offsets = new List<int>();
        calls.Answers[nameof(IMCIncidentApiService.GetIncidents)] = args =>
        {
            // Every requested start offset is logged so the paging can be checked afterwards.
            var offset = ((IncidentRequestArgs)args[0]).StartOffset;
            offsets.Add(offset);
            // The first page holds one closed incident and the server has nothing after it; a list
            // that keeps asking for the same page is told it is done after a few tries.
            IList<Incident> page = offset == 0 ? new List<Incident> { closed } : new List<Incident>();
            // Done is true for any offset past 0, or for offset 0 once more than three pages have
            // been asked. Trace: offset 0 returns the closed incident with done false, then offset
            // 1 returns nothing with done true, giving offsets [0, 1].
            return Task.FromResult<(bool, IList<Incident>)>((offset > 0 || offsets.Count > 3, page));
        };
        var provider = new IncidentProvider(service, Recorder.Create<IWorkspaceSecurityCenterClient>().Proxy, null,
            Recorder.Create<IIncidentIconApiService>().Proxy, Recorder.Create<IIncidentPriorityService>().Proxy,
            Recorder.Create<IIncidentStateService>().Proxy, Recorder.Create<IThreadService>().Proxy, new InMemoryCache(),
            NullLogger<IncidentProvider>.Instance);

        // Nothing is returned because the only incident is closed. The provider moved to offset 1
        // instead of asking for offset 0 again.
        Assert.Empty(await provider.GetAllAsync());
        Assert.Equal(new[] { 0, 1 }, offsets);
    }

    [Fact]
    public async Task The_owner_choice_opens_before_the_users_are_loaded()
    {
        var (navigation, pages) = Recorder.Create<INavigationService>();
        var (role, roleCalls) = Recorder.Create<IRoleAdvancedSettingsService>();
        // TryGetValue sets its out argument (args[1]) to false and returns false, as if no setting
        // were stored.
        roleCalls.Answers[nameof(IRoleAdvancedSettingsService.TryGetValue)] = args => { args[1] = false; return false; };
        var filter = new IncidentFilterPageViewModel(navigation,
            new ValueSelectionService(navigation, NullLogger<ValueSelectionService>.Instance, new CommandBuilder()),
            Recorder.Create<IWorkspaceSecurityCenterClient>().Proxy, Recorder.Create<IIncidentStateService>().Proxy,
            Recorder.Create<IIncidentTypeApiService>().Proxy, Recorder.Create<IIncidentPriorityService>().Proxy,
            Recorder.Create<IAllowedEntityTypeService>().Proxy, Recorder.Create<IMCPersistentSettings>().Proxy,
            role, NullLogger<IncidentFilterPageViewModel>.Instance, new CommandBuilder());

        await filter.SelectOwnersCommand.ExecuteAsync();

        // Exactly one navigation: the owner choice page opens even though nothing has been loaded
        // into the client proxy.
        Assert.Single(pages.CallsTo(nameof(INavigationService.NavigateAsyncWithResult)));
    }

    [Fact]
    public async Task Reset_to_default_clears_the_name_of_the_one_chosen_location()
    {
        var (navigation, pages) = Recorder.Create<INavigationService>();
        var (role, roleCalls) = Recorder.Create<IRoleAdvancedSettingsService>();
        roleCalls.Answers[nameof(IRoleAdvancedSettingsService.TryGetValue)] = args => { args[1] = false; return false; };
        var (types, typeCalls) = Recorder.Create<IAllowedEntityTypeService>();
        // Only Areas are allowed as location entity types.
        typeCalls.Answers[nameof(IAllowedEntityTypeService.RetrieveFrom)] = _ => new HashSet<string> { "Areas" };
        var (location, locationCalls) = Recorder.Create<IEntity>();
        // A location entity with a fresh id and a fixed name.
        locationCalls.Answers["get_Id"] = _ => Guid.NewGuid();
        locationCalls.Answers["get_Name"] = _ => "Head office";
        var (chosen, chosenCalls) = Recorder.Create<INavigationResult<EntityBrowserSelectionResults>>();
        chosenCalls.Answers["get_Result"] = _ => new EntityBrowserSelectionResults { Entities = [location] };
        // Every navigation returns the chosen result holding that one location.
        pages.Answers[nameof(INavigationService.NavigateAsyncWithResult)] = _ => Task.FromResult(chosen);
        var (client, clientCalls) = Recorder.Create<IWorkspaceSecurityCenterClient>();
        // Entity lookups return the same location, so its name is what the filter shows.
        clientCalls.Answers[nameof(IWorkspaceSecurityCenterClient.GetEntityAsync)] = _ => Task.FromResult(location);
        var filter = new IncidentFilterPageViewModel(navigation,
            new ValueSelectionService(navigation, NullLogger<ValueSelectionService>.Instance, new CommandBuilder()),
            client, Recorder.Create<IIncidentStateService>().Proxy,
            Recorder.Create<IIncidentTypeApiService>().Proxy, Recorder.Create<IIncidentPriorityService>().Proxy,
            types, Recorder.Create<IMCPersistentSettings>().Proxy,
            role, NullLogger<IncidentFilterPageViewModel>.Instance, new CommandBuilder());

        await filter.SelectLocationsCommand.ExecuteAsync();
        // With a single location chosen, the filter shows that location's name.
        Assert.Equal("Head office", filter.SelectedLocation);
        // Reset empties the location ids and sets the shown name back to an empty string.
        filter.ResetDefaultCommand.Execute();

        Assert.Empty(filter.IncidentFilterData.LocationIds);
        Assert.Equal(string.Empty, filter.SelectedLocation);
    }

    /// <summary>
    /// Feature flag service that reports every flag as off.
    /// </summary>
    private sealed class NoFlags : IFeatureFlagService
    {
        public bool IsFlagEnabled(FeatureFlag featureFlag) => false;
    }
}
