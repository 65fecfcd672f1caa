/*
 * Integration tests that drive the intercom module's API services against a live server session
 * shared by the class fixture. Each test first finds the role, through Role() or a guard logon,
 * wraps it in RoleQueries, and hands that factory to the address book or call signalling service.
 * The call tests also open a server-sent event stream, with Connection adapting the signed-in
 * client to the interfaces the listener needs. Ring and answer events are collected under a lock
 * or in a TaskCompletionSource. The stream opens in the background, so the call tests retry their
 * first call in a loop until events are coming through.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Helpers;
using Lantedor.Mobile.Sipelia.Services.API;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.General;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Mobile.Client;
using Microsoft.Extensions.Logging.Abstractions;
using Lantedor.Mobile.Interface.PushNotifications;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Sipelia;

/// <summary>
/// The intercom module against the intercom role of the Security Center stand-in: the role found
/// as the module finds it, the address book and its favourites, and a call's signalling.
/// </summary>
public sealed class IntercomServerTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    /// <summary>
    /// Contact ids the server is expected to hold; the first test relies on the reception desk
    /// starting as a favourite and the guard post not.
    /// </summary>
    private static readonly Guid ReceptionDesk = new("c0a70000-0000-4000-8000-000000000001");
    private static readonly Guid GuardPost = new("e5e70000-0000-4000-8000-000000000005");
    private readonly SerializationService _serialization = new();

    /// <summary>
    /// Finds the intercom role as the module does, checks that the signed-in user may receive
    /// mobile calls, and returns a query factory bound to that role and a fresh client id. Each
    /// call makes a new client id, so two roles built here are separate clients.
    /// </summary>
    private async Task<RoleQueries> Role()
    {
        var (found, roleId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(session.Client);
        Assert.True(found);
        var clientId = Guid.NewGuid();
        Assert.True(await ModuleHelper.IsUserConfiguredToReceiveMobileCalls(new RestQueryService(session.Client, roleId, clientId), _serialization));
        return new RoleQueries(session.Client, new SipeliaConnectionDetails(roleId, clientId));
    }

    [Fact]
    public async Task The_address_book_lists_the_contacts_and_a_favourite_toggles_on_the_server()
    {
        // The contact sanitizer sits between the raw server contacts and the list read back here.
        var api = new AddressBookApiService(await Role(), _serialization, new ContactSanitizer(), NullLogger<AddressBookApiService>.Instance);

        var contacts = (await api.GetContactsAsync()).Value.ToList();
        Assert.True(contacts.Single(c => c.Id == ReceptionDesk).IsFavorite);
        Assert.False(contacts.Single(c => c.Id == GuardPost).IsFavorite);

        // Both toggles go to the server, and the second fetch below reads the state back from it,
        // so a change kept only in memory would fail the checks.
        Assert.True(await api.SetIsFavoriteAsync(GuardPost, true));
        Assert.True(await api.SetIsFavoriteAsync(ReceptionDesk, false));

        contacts = (await api.GetContactsAsync()).Value.ToList();
        Assert.True(contacts.Single(c => c.Id == GuardPost).IsFavorite);
        Assert.False(contacts.Single(c => c.Id == ReceptionDesk).IsFavorite);
    }

    [Fact]
    public async Task A_call_to_an_intercom_rings_on_its_bridge_over_the_event_stream_and_is_hung_up()
    {
        var role = await Role();
        var api = new CallSignalingApiService(role, _serialization, NullLogger<CallSignalingApiService>.Instance);
        var ringing = new List<string>();
        // The same Connection type fills both the connection-details and the connection-state
        // parameters; two instances over the one client are passed.
        using var stream = new SipeliaServerSentEventListener(new ServerSentEventReceiver(NullLogger<ServerSentEventReceiver>.Instance), new Connection(session.Client),
            new Connection(session.Client), new ConnectionWatchdogFactory(), NullLogger<SipeliaServerSentEventListener>.Instance, role.Details);
        using var calls = new CallSseListener(stream, _serialization, NullLogger<CallSseListener>.Instance);
        // Ring events can arrive while the loop below reads the list, so every access to it is
        // locked.
        calls.RingingReceived += (_, payload) => { lock (ringing) ringing.Add(payload.BridgeId); };
        // TrySetResult keeps a second answer event from throwing; only the first bridge id is
        // kept.
        var answered = new TaskCompletionSource<string>();
        calls.AnswerReceived += (_, payload) => answered.TrySetResult(payload.BridgeId);

        // The stream opens in the background: a call placed before it is up rings unheard.
        BridgeId bridge = null;
        // Up to 20 attempts with a 250 ms wait each, about five seconds in all, before the test
        // gives up with bridge still null.
        for (var i = 0; i < 20 && bridge == null; i++)
        {
            var placed = await api.SendOfferAsync(new OfferPayload("1001", new Offer(SignalingMessageType.offer, "v=0")));
            Assert.NotNull(placed);
            await Task.Delay(250);
            // The call counts only if its own bridge id rang; otherwise it is hung up before the
            // next offer is placed.
            lock (ringing) bridge = ringing.Contains(placed.Id) ? placed : null;
            if (bridge == null) await api.SendHangupAsync(new HangupPayload(placed.Id));
        }

        Assert.NotNull(bridge);
        // Only a connected call is held: the intercom picks up a moment later.
        Assert.False(await api.SendHoldAsync(new HoldPayload(bridge.Id)));
        // The answer event must carry the same bridge id and arrive within ten seconds; a timeout
        // throws and fails the test.
        Assert.Equal(bridge.Id, await answered.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        // Once the call is answered, hold and then unhold are both accepted for the same bridge.
        Assert.True(await api.SendHoldAsync(new HoldPayload(bridge.Id)));
        Assert.True(await api.SendUnholdAsync(new UnholdPayload(bridge.Id)));

        // Called again as from a phone restarted mid-call: the call it left is over and keeps the intercom busy no more.
        var again = await api.SendOfferAsync(new OfferPayload("1001", new Offer(SignalingMessageType.offer, "v=0")));
        // Polls for up to 40 × 250 ms, about ten seconds, for the new call to ring.
        for (var i = 0; i < 40; i++)
        {
            lock (ringing) if (ringing.Contains(again.Id)) break;
            await Task.Delay(250);
        }

        lock (ringing) Assert.Contains(again.Id, ringing);
        // The test expects hold on the first bridge to be refused now that the new offer has come
        // in.
        Assert.False(await api.SendHoldAsync(new HoldPayload(bridge.Id)));
        await api.SendHangupAsync(new HangupPayload(again.Id));
        // After the hang-up, an answer to that bridge is expected to be refused.
        Assert.False(await api.SendAnswerAsync(new AnswerPayload(again.Id, new Answer(SignalingMessageType.answer, "v=0"))));
    }

    [Fact]
    public async Task A_guard_answers_the_call_and_the_caller_hears_the_answer()
    {
        // A second client signed in as the guard, so the call goes from the admin session to
        // another user.
        var guard = new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance);
        await guard.LogonAsync(new MobileBasicLogonInfo(session.Server.Address, "guard", "Guard123"), CancellationToken.None);
        var (_, roleId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(guard);
        var guardRole = new RoleQueries(guard, new SipeliaConnectionDetails(roleId, Guid.NewGuid()));
        var adminRole = await Role();
        var answered = new TaskCompletionSource<string>();
        // Both users need open event streams: the guard's so it can be reached, and the admin's so
        // its listener sees the answer.
        using var guardStream = Listen(guard, guardRole);
        using var adminStream = Listen(session.Client, adminRole);
        using var adminCalls = new CallSseListener(adminStream, _serialization, NullLogger<CallSseListener>.Instance);
        adminCalls.AnswerReceived += (_, payload) => answered.TrySetResult(payload.BridgeId);
        var admin = new CallSignalingApiService(adminRole, _serialization, NullLogger<CallSignalingApiService>.Instance);
        var answering = new CallSignalingApiService(guardRole, _serialization, NullLogger<CallSignalingApiService>.Instance);

        // The guard is reachable once its stream is up; until then the call is refused.
        var picked = false;
        BridgeId bridge = null;
        // Each attempt waits first, then places a new offer and has the guard answer it; the loop
        // ends on the first accepted answer or after 20 attempts.
        for (var i = 0; i < 20 && !picked; i++)
        {
            await Task.Delay(250);
            bridge = await admin.SendOfferAsync(new OfferPayload("2002", new Offer(SignalingMessageType.offer, "v=0")));
            picked = await answering.SendAnswerAsync(new AnswerPayload(bridge.Id, new Answer(SignalingMessageType.answer, "v=0")));
        }

        Assert.True(picked);
        // The caller's side must see the answer for the same bridge within five seconds.
        Assert.Equal(bridge.Id, await answered.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        // The hold is sent by the answering side, not by the caller.
        Assert.True(await answering.SendHoldAsync(new HoldPayload(bridge.Id)));
        await admin.SendHangupAsync(new HangupPayload(bridge.Id));
    }

    [Fact]
    public async Task A_call_to_a_phone_away_from_the_app_goes_out_as_a_VoIP_push_to_its_token()
    {
        // A token unique to this run, so the push stream below only carries pushes meant for this
        // test.
        var token = "phone-" + Guid.NewGuid().ToString("N");
        // Registers the token as the admin user's push handle through the REST endpoint.
        await session.Client.Rest.ExecuteRequestAsync("/MobilePushNotifications/Registration", "POST", new JObject { ["PushHandle"] = token }.ToString());
        using var http = new HttpClient();
        // The push stream is opened before the call is placed and is read line by line below.
        using var pushes = new StreamReader(await http.GetStreamAsync($"{session.Server.Address}/push/{token}"));
        var guard = new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance);
        await guard.LogonAsync(new MobileBasicLogonInfo(session.Server.Address, "guard", "Guard123"), CancellationToken.None);
        var (_, roleId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(guard);
        var caller = new CallSignalingApiService(new RoleQueries(guard, new SipeliaConnectionDetails(roleId, Guid.NewGuid())), _serialization, NullLogger<CallSignalingApiService>.Instance);

        // The guard calls extension 2001 with a marked SDP, so the push can be matched to this
        // offer.
        var bridge = await caller.SendOfferAsync(new OfferPayload("2001", new Offer(SignalingMessageType.offer, "v=0 guard")));

        string line;
        // Skips lines until one starts with "data:"; each read has its own ten-second limit, so a
        // silent stream ends in a timeout exception.
        while ((line = await pushes.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(10))) is not null && !line.StartsWith("data:")) { }
        // Drops the five-character "data:" prefix before parsing the JSON event.
        var push = JObject.Parse(line.Substring(5));
        Assert.True(CustomNotificationTypes.IsVoIPType((string)push["payloadType"]));
        // The payload field is itself a JSON string and is parsed a second time.
        var payload = JObject.Parse((string)push["payload"]);
        // Checks the call id, the caller's display name and the offer SDP together, so a push for
        // any other call fails at least on the call id.
        Assert.Equal((bridge.Id, "Guard post", "v=0 guard"), ((string)payload["CallId"], (string)payload["Caller"]["Name"], (string)payload["Offer"]["Sdp"]));
        await caller.SendHangupAsync(new HangupPayload(bridge.Id));
    }

    /// <summary>
    /// Builds an event listener the same way the second test builds its stream, for a given client
    /// and role.
    /// </summary>
    internal static SipeliaServerSentEventListener Listen(WorkspaceSecurityCenterClient client, RoleQueries role) =>
        new(new ServerSentEventReceiver(NullLogger<ServerSentEventReceiver>.Instance), new Connection(client), new Connection(client),
            new ConnectionWatchdogFactory(), NullLogger<SipeliaServerSentEventListener>.Instance, role.Details);

    /// <summary>
    /// Adapts the real query service factory to the module's factory interface and keeps the
    /// connection details the listeners need.
    /// </summary>
    internal sealed class RoleQueries(WorkspaceSecurityCenterClient client, SipeliaConnectionDetails details) : ISipeliaRestQueryServiceFactory
    {
        private readonly SipeliaRestQueryServiceFactory _factory = new(client, NullLogger<RestQueryService>.Instance, details);
        public SipeliaConnectionDetails Details => details;
        public IRestQueryService Create() => _factory.Create();
    }

    /// <summary>
    /// Presents one signed-in client as both the REST connection details and the role connection
    /// state.
    /// </summary>
    internal sealed class Connection(WorkspaceSecurityCenterClient client) : IRestConnectionDetailsProvider, IRoleConnectionStateService
    {
        /// <summary>
        /// Subscriptions are forwarded to the client, so the listener hears the client's own token
        /// updates.
        /// </summary>
        public event EventHandler<UserTokenData> TokenApplied { add => client.TokenApplied += value; remove => client.TokenApplied -= value; }
        /// <summary>
        /// Handlers are accepted and dropped, so Connected and Disconnected never fire here.
        /// </summary>
        public event EventHandler<ConnectedEventArgs> Connected { add { } remove { } }
        public event EventHandler<DisconnectedEventArgs> Disconnected { add { } remove { } }
        public string AuthorizationToken => client.AuthorizationToken;
        /// <summary>
        /// Trims all trailing slashes before appending the path, so a URL ending in "/" gives
        /// ".../v2/entities/Roles" without a double slash.
        /// </summary>
        public string GetBaseUri() => $"{client.Rest.RestServerUrl.TrimEnd('/')}/v2/entities/Roles";
    }
}
