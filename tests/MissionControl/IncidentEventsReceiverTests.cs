/*
 * Feeds IncidentEventsReceiver a DispatchProxy client that answers a logon event, a role manager,
 * a token and a REST connection whose streamed JSON calls are recorded instead of sent. Raise
 * changes the logon state the receiver listens to. Each stream the receiver opens is kept with its
 * body, cancellation token and per-event callback. Tests can then check when streams open and are
 * cancelled, and push JSON events through the callback.
 */
using System.Reflection;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Connection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.MissionControl;

/// <summary>
/// The incident event stream opens when the user is logged on (once), closes when the session is
/// lost or ended, opens again after a relogon, and each event it carries is raised as an incident
/// event.
/// </summary>
public class IncidentEventsReceiverTests
{
    [Fact]
    public void The_stream_opens_on_logon_and_closes_on_logoff_or_relogon()
    {
        // The proxy is the client the receiver sees, and the cast gives the test access to the
        // recorded streams.
        var client = DispatchProxy.Create<IWorkspaceSecurityCenterClient, StreamingClient>();
        var fake = (StreamingClient)client;
        // The receiver is kept only by its subscription. It subscribes while being constructed, as
        // the stream opened on Raise shows.
        _ = new IncidentEventsReceiver(client, NullLogger<IncidentEventsReceiver>.Instance);

        fake.Raise(LogonState.LoggedOn);
        // A second LoggedOn must not open another stream.
        fake.Raise(LogonState.LoggedOn);
        Assert.Single(fake.Streams);
        // The request body names the v2/sse endpoint.
        Assert.Contains("v2/sse", fake.Streams[0].Body);
        Assert.False(fake.Streams[0].Token.IsCancellationRequested);

        // ReloggingOn cancels the open stream's token, and ReloggedOn then opens a new one.
        fake.Raise(LogonState.ReloggingOn);
        Assert.True(fake.Streams[0].Token.IsCancellationRequested);

        fake.Raise(LogonState.ReloggedOn);
        Assert.Equal(2, fake.Streams.Count);

        // Logging off cancels the second stream as well.
        fake.Raise(LogonState.LoggedOff);
        Assert.True(fake.Streams[1].Token.IsCancellationRequested);
    }

    [Fact]
    public async Task Each_streamed_event_is_raised_as_an_incident_event()
    {
        var client = DispatchProxy.Create<IWorkspaceSecurityCenterClient, StreamingClient>();
        var fake = (StreamingClient)client;
        var receiver = new IncidentEventsReceiver(client, NullLogger<IncidentEventsReceiver>.Instance);
        var received = new List<IncidentEvent>();
        receiver.IncidentEventReceived += (_, incidentEvent) => received.Add(incidentEvent);
        var incidentId = Guid.NewGuid();

        fake.Raise(LogonState.LoggedOn);
        // Events are pushed by invoking the callback the receiver passed in with the stream.
        await fake.Streams[0].Callback(new JObject
        {
            ["Type"] = (int)IncidentEventType.CommentAdded,
            ["IncidentId"] = incidentId,
            ["ProcessTimeUtc"] = DateTime.UtcNow,
            ["InstigatorId"] = Guid.NewGuid(),
            ["CommentId"] = Guid.NewGuid(),
            ["Comment"] = "Guard on site",
        });
        // A type that is not a number is skipped, without throwing and without raising an event.
        await fake.Streams[0].Callback(new JObject { ["Type"] = "not an event" });

        var comment = Assert.IsType<CommentAddedEvent>(Assert.Single(received));
        Assert.Equal(incidentId, comment.IncidentId);
        Assert.Equal("Guard on site", comment.Comment);
    }

    public sealed record Stream(string Body, CancellationToken Token, Func<JObject, Task> Callback);

    /// <summary>
    /// Stands for the connected client: its logon state changes, the Mission Control role and a
    /// connection whose streams stay open until they are cancelled.
    /// </summary>
    public class StreamingClient : DispatchProxy
    {
        /// <summary>
        /// A real RoleManager instance answers the RoleManager property.
        /// </summary>
        private readonly RoleManager _roleManager = new();
        private EventHandler<LogonStateChangedArgs> _logonStateChanged;
        private IRestConnection _rest;

        public List<Stream> Streams { get; } = new();

        public void Raise(LogonState state) => _logonStateChanged?.Invoke(this, new LogonStateChangedArgs(state));

        /// <summary>
        /// Calls are matched by member name, so event subscription and property reads arrive under
        /// their accessor names.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                // Only adding a handler is handled, and removing one falls through to the default
                // return.
                case "add_LogonStateChanged": _logonStateChanged += (EventHandler<LogonStateChangedArgs>)args[0]; return null;
                case "get_RoleManager": return _roleManager;
                case "get_AuthorizationToken": return "token";
                case "get_Rest":
                    // The connection is created on first access and shares this client's Streams
                    // list, so streams it records appear here.
                    if (_rest == null)
                    {
                        _rest = DispatchProxy.Create<IRestConnection, StreamingConnection>();
                        ((StreamingConnection)_rest).Streams = Streams;
                    }
                    return _rest;
            }

            // Any other member returns the default of its value type, or null for reference types
            // and void.
            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
        }
    }

    public class StreamingConnection : DispatchProxy
    {
        public List<Stream> Streams { get; set; }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "GetStreamedJsonAsync")
            {
                // The token may arrive as a nullable or a plain CancellationToken. With neither,
                // the default token is used and never cancels.
                var token = args.OfType<CancellationToken?>().FirstOrDefault() ?? args.OfType<CancellationToken>().FirstOrDefault();
                // Argument 2 is the request body and argument 4 the per-event callback.
                Streams.Add(new Stream((string)args[2], token, (Func<JObject, Task>)args[4]));
                // The returned task stays pending until its token is cancelled, so the stream
                // stays open as a live one would.
                var open = new TaskCompletionSource<IRestResponse>();
                token.Register(() => open.TrySetCanceled());
                return open.Task;
            }

            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
        }
    }
}
