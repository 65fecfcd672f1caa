// Stands in for the phone's push service (Firebase Cloud Messaging) and the Android head's handling of a push: a pushed call (the telecom ringing, then the call launch handed to the app), or a notification opened by a tap.
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interface.PushNotifications;
using Lantedor.Workspace.Calls;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.Services;
using Microsoft.Maui.Controls.Internals;
using Newtonsoft.Json.Linq;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The phone's push token, kept in its storage, and the channel pushes arrive on: the Security
/// Center stand-in relays the pushes sent to the token on GET /push/{token} as server-sent events,
/// each a push's data ({title, body, payloadType, payload, ...}). A pushed call rings on the
/// phone's call screen; answered, it is handed to the app as the launch of a call, declined, as a
/// call the app rejects.
/// </summary>
public sealed class HostPushChannel
{
    private readonly Uri _server;
    private readonly TextWriter _output;
    private bool _watchingConnection;
    private bool _connectedOnce;

    private HostPushChannel(Uri server, string token, TextWriter output)
    {
        _server = server;
        Token = token;
        _output = output;
    }

    /// <summary>
    /// Gets the channel, or null when the host has no server to relay pushes.
    /// </summary>
    public static HostPushChannel Current { get; private set; }

    public string Token { get; }

    /// <summary>
    /// Opens the channel of the phone whose storage is <paramref name="dataDirectory"/>.
    /// </summary>
    public static void Start(string server, string dataDirectory, TextWriter output)
    {
        if (!Uri.TryCreate(server, UriKind.Absolute, out var address) || string.IsNullOrEmpty(dataDirectory))
        {
            return;
        }

        Directory.CreateDirectory(dataDirectory);
        var file = Path.Combine(dataDirectory, "push-token");
        if (!File.Exists(file))
        {
            File.WriteAllText(file, "host-" + Guid.NewGuid().ToString("N"));
        }

        Current = new HostPushChannel(address, File.ReadAllText(file).Trim(), output);
        Task.Run(Current.ListenAsync);
    }

    private async Task ListenAsync()
    {
        using var http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        while (true)
        {
            try
            {
                using var stream = await http.GetStreamAsync(new Uri(_server, "push/" + Uri.EscapeDataString(Token)));
                using var reader = new StreamReader(stream);
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    if (line.StartsWith("data:"))
                    {
                        Received(JObject.Parse(line.Substring(5)));
                    }
                }
            }
            catch (Exception)
            {
                // The phone reconnects to its push service when it can.
            }

            await Task.Delay(TimeSpan.FromSeconds(2));
        }
    }

    private void Received(JObject data)
    {
        if (CustomNotificationTypes.IsVoIPType((string)data["payloadType"]))
        {
            RingAsync(JObject.Parse((string)data["payload"])).OnException(ex => _output.WriteLine($"[call] the pushed call failed: {ex.Message}")).FireAndForget();
            return;
        }

        _output.WriteLine($"[push] {data["title"]}: {data["body"]}");
        OpenAsync(data).OnException(ex => _output.WriteLine($"[push] opening the push failed: {ex.Message}")).FireAndForget();
    }

    /// <summary>
    /// As the Android head's notification of a push: tapped (Open), the app gets the pushed
    /// notification with the tap, as the head's notification action hands it over.
    /// </summary>
    private async Task OpenAsync(JObject data)
    {
        if (!await HostPlatform.Dialogs.ShowAlert(null, new AlertArguments((string)data["title"], (string)data["body"], "Open", "Dismiss")))
        {
            return;
        }

        _ = Guid.TryParse((string)data["sourceEntity"], out var sourceEntity);
        _ = int.TryParse((string)data["badge"], out var badge);
        var notification = new OfflineNotification(Guid.Parse((string)data["uniqueId"]), Guid.Empty, (string)data["title"], (string)data["body"], sourceEntity, (string)data["payloadType"], (string)data["payload"], DateTime.UtcNow, badge)
        {
            IsInMailbox = bool.TryParse((string)data["isInMailbox"], out var inMailbox) && inMailbox,
        };
        var result = new NotificationResult { Action = NotificationAction.InAppAction, Payload = notification.Payload };
        ConsoleDispatcher.Main.Dispatch(() => InstanceResolver.Resolve<OfflineNotificationReceivedEvent>().Publish(new OfflineNotificationReceivedEventArgs(notification, result)));
    }

    /// <summary>
    /// As the telecom's incoming connection and the push call initiator adapter: the call rings with
    /// the caller's name; answered, the app gets the call's id, bridge, caller and offer; declined,
    /// the app gets the call to reject.
    /// </summary>
    private async Task RingAsync(JObject payload)
    {
        var serialization = InstanceResolver.Resolve<ISerializationService>();
        var caller = serialization.DeserializeObject<ExternalContact>(payload["Caller"]?.ToString() ?? string.Empty);
        _ = int.TryParse(caller?.Extension, out var extension);
        var details = new WebRtcCallDetails(Guid.NewGuid(), caller?.Name, extension, true, CallMode.AudioVideo);
        if (!await HostCallScreen.RingAsync(_output, details))
        {
            _output.WriteLine("[call] declined");
            // The app takes the declined call as the call notification it gets while signed in,
            // and the phone answers the app's request for that call RejectedByUser, as the Android
            // head maps a decline, so the app's own code rejects the call to the caller.
            ((HostNativeCallService)InstanceResolver.Resolve<INativeCallService>()).Declined = true;
            var call = serialization.SerializeObject(new { BridgeId = (string)payload["CallId"], Caller = caller, Offer = new { Sdp = (string)payload["Offer"]?["Sdp"] } }, SerializationFormat.NativeJson);
            var notification = new OfflineNotification(Guid.NewGuid(), Guid.Empty, "Incoming call", details.ContactName, Guid.Empty, CustomNotificationTypes.SipeliaVoIP.ToString(), call, DateTime.UtcNow, 0);
            var result = new NotificationResult { Action = NotificationAction.InAppAction, Payload = call };
            ConsoleDispatcher.Main.Dispatch(() => InstanceResolver.Resolve<OfflineNotificationReceivedEvent>().Publish(new OfflineNotificationReceivedEventArgs(notification, result)));
            return;
        }

        var request = new StartIncomingVoIPCallRequest(details.CallId, (string)payload["CallId"], caller, (string)payload["Offer"]?["Sdp"], true);
        await ConsoleDispatcher.Main.DispatchAsync(() =>
        {
            // As the Android head's launch of a call: the app is told it runs for the call and
            // whether it had connected, the call starts, and the running app shows the incoming call page.
            var bootstrap = InstanceResolver.Resolve<IApplicationBootstrapService>();
            bootstrap.Initialize(true, ConnectedOnce());
            if (bootstrap.IsApplicationBootstrapModeRequired())
            {
                InstanceResolver.Resolve<INavigationService>().NavigateToIncomingCallPage(true, ex => _output.WriteLine($"[call] the incoming call page failed: {ex.Message}"));
            }

            // Started after the page is asked for: set up at once here, the call's page would
            // otherwise open first and end under the incoming call page.
            return InstanceResolver.Resolve<IVoIPPushNotificationCallInitiator>().InitializeAsync(request);
        });
    }

    /// <summary>
    /// Whether the app has connected to its system since it started, as the Android head keeps it.
    /// </summary>
    private bool ConnectedOnce()
    {
        if (!_watchingConnection)
        {
            _watchingConnection = true;
            var client = InstanceResolver.Resolve<IWorkspaceSecurityCenterClient>();
            _connectedOnce = client.IsLoggedOn;
            client.Connected += (_, _) => _connectedOnce = true;
        }

        return _connectedOnce;
    }
}
