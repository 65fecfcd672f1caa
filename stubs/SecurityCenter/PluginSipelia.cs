// Stands in for the Security Center server's intercom role (Sipelia): the address book, favourites,
// STUN/TURN servers, intercom devices and call signalling (relayed as "event: CallSignaling" on the role's /SSE stream);
// a call to a mobile user also goes out as a VoIP push, relayed to the phone on GET /push/{token} (stands in for the phone's push service).
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// The role keeps its "Contacts" ({Id, Name, Extension, Type, Status, IsAssigned, UserId for a user,
/// AttachedEntities for an intercom}), each user's favourites ("Favorites": {userId: [contactIds]}),
/// its "Stun" servers, its "Turn" server (or null) and its "Calls". A user contact is Available
/// while the user has the role's event stream open, Offline otherwise, Busy during a call.
/// An available intercom answers a call after "AnswersAfterMs" (2000 by default), as its device would.
/// </summary>
public static class PluginSipelia
{
    private const string CallSignaling = "CallSignaling";
    private const string VoIPPayloadType = "a4f2b7c9-3d15-4e68-8c2a-7b91e0f4d653";
    private static readonly ConditionalWeakTable<Store, ConcurrentDictionary<string, Channel<JObject>>> Pushes = new();

    public static Resp Handle(PluginCall call)
    {
        var path = call.Path;
        var store = call.Store;
        switch (call.Method)
        {
            case "GET" when path.Equals("AddressBook", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock) return AddressBook(call);
            case "PUT" when path.StartsWith("Favorites/", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock) return SetFavorite(call, path.Substring("Favorites/".Length), call.Input() as JObject ?? new JObject());
            case "GET" when path.Equals("Servers/stun", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock) return Resp.Json(new JArray((call.Data["Stun"] as JArray ?? new JArray()).Select(t => new JObject { ["Address"] = t["Address"] })));
            case "GET" when path.Equals("Servers/turn", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock)
                {
                    // No TURN server: an object without a ServerUrl, which the client reads as "none configured".
                    return Resp.Json(call.Data["Turn"] is JObject turn ? new JObject { ["ServerUrl"] = turn["ServerUrl"], ["Username"] = turn["Username"], ["Credential"] = turn["Credential"] } : new JObject());
                }
            case "GET" when path.Equals("AttachedEntities", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock) return AttachedEntities(call);
            case "POST" when path.StartsWith("call/", StringComparison.OrdinalIgnoreCase):
                return Signal(call, path.Substring("call/".Length).ToLowerInvariant(), call.Input() as JObject ?? new JObject());
            default:
                return null;
        }
    }

    private static IEnumerable<JObject> Contacts(PluginCall call) => (call.Data["Contacts"] as JArray ?? new JArray()).OfType<JObject>();

    private static JArray Calls(PluginCall call) => call.Data["Calls"] as JArray ?? (JArray)(call.Data["Calls"] = new JArray());

    private static JArray FavoritesOf(PluginCall call, Guid user)
    {
        if (call.Data["Favorites"] is not JObject all) call.Data["Favorites"] = all = new JObject();
        if (all[user.ToString()] is not JArray mine) all[user.ToString()] = mine = new JArray();
        return mine;
    }

    /// <summary>A call counts while its caller's phone still listens on the role's stream; a caller that left hung up.</summary>
    private static bool InCall(PluginCall call, JObject contact) =>
        Calls(call).OfType<JObject>().Any(c => (string)c["State"] is "Ringing" or "Connected" or "Held"
            && call.Store.PluginListening(call.RoleId, (Guid)c["CallerUserId"])
            && ((string)c["CalleeId"] == (string)contact["Id"] || (contact["UserId"] != null && (string)c["CallerUserId"] == (string)contact["UserId"])));

    /// <summary>The contact as the client reads it, its status and favourite flag worked out for the caller.</summary>
    private static JObject Present(PluginCall call, JObject contact, HashSet<string> favorites)
    {
        var userId = Guid.TryParse((string)contact["UserId"], out var u) ? u : Guid.Empty;
        var user = userId == Guid.Empty ? null : call.Store.Find(userId);
        var online = userId != Guid.Empty && call.Store.PluginListening(call.RoleId, userId);
        var status = InCall(call, contact) ? "Busy" : userId == Guid.Empty ? (string)contact["Status"] ?? "Available" : online ? "Available" : "Offline";
        var hasMobile = (bool?)user?["MobileUser"] == true;
        return new JObject
        {
            ["Id"] = contact["Id"],
            ["Name"] = (string)contact["Name"] ?? (string)user?["Name"],
            ["Extension"] = (string)contact["Extension"],
            ["Type"] = contact["Type"] ?? (userId == Guid.Empty ? "Intercom" : "User"),
            ["Status"] = status,
            ["MobileStatus"] = !hasMobile ? "NoStatus" : online ? "Available" : "Offline",
            ["IsAssigned"] = (bool?)contact["IsAssigned"] ?? true,
            ["IsFavorite"] = favorites.Contains(((string)contact["Id"]).ToLowerInvariant()),
            ["HasMobile"] = hasMobile,
        };
    }

    /// <summary>{Owner: the caller's own contact id, Contacts: [...]}; a user with no contact of their own is refused.</summary>
    private static Resp AddressBook(PluginCall call)
    {
        var own = Contacts(call).FirstOrDefault(c => (string)c["UserId"] == call.UserId.ToString());
        if (own == null) return Resp.Error(403, "The user has no intercom contact");
        var favorites = FavoritesOf(call, call.UserId).Select(f => ((string)f).ToLowerInvariant()).ToHashSet();
        return Resp.Json(new JObject
        {
            ["Owner"] = own["Id"],
            ["Contacts"] = new JArray(Contacts(call).Select(c => Present(call, c, favorites))),
        });
    }

    private static Resp SetFavorite(PluginCall call, string contactId, JObject body)
    {
        var contact = Contacts(call).FirstOrDefault(c => string.Equals((string)c["Id"], contactId, StringComparison.OrdinalIgnoreCase));
        if (contact == null) return Resp.NotFound($"Contact {contactId}");
        if (body["Favorite"] is not JValue { Type: JTokenType.Boolean } favorite) return Resp.Error(400, "Favorite (true or false) is required");
        var mine = FavoritesOf(call, call.UserId);
        foreach (var old in mine.Where(f => string.Equals((string)f, (string)contact["Id"], StringComparison.OrdinalIgnoreCase)).ToList()) old.Remove();
        if ((bool)favorite) mine.Add((string)contact["Id"]);
        return Resp.Ok();
    }

    /// <summary>[{Id: the intercom contact, AttachedEntities: [{Id, Type: Camera|Device|Door|Zone}]}].</summary>
    private static Resp AttachedEntities(PluginCall call)
    {
        return Resp.Json(new JArray(Contacts(call).Where(c => c["AttachedEntities"] is JArray).Select(c => new JObject
        {
            ["Id"] = c["Id"],
            ["AttachedEntities"] = new JArray(Store.Guids(c["AttachedEntities"]).Select(id => new JObject
            {
                ["Id"] = id,
                ["Type"] = (string)call.Store.Find(id)?["EntityType"] switch
                {
                    "Cameras" => "Camera",
                    "Doors" => "Door",
                    "Areas" or "IntrusionAreas" or "Zones" => "Zone",
                    _ => "Device",
                },
            })),
        })));
    }

    /// <summary>
    /// call/{invite|answer|icecandidate|hangup|reject|requesthold|requestunhold} with
    /// {Type, Payload}. Each changes the call and passes the message to the other party's streams.
    /// </summary>
    private static Resp Signal(PluginCall call, string verb, JObject message)
    {
        var payload = message["Payload"] as JObject ?? new JObject();
        var outgoing = new List<(Guid To, JObject Message)>();
        Resp resp;
        lock (call.Store.Lock)
        {
            if (verb == "invite")
            {
                var extension = (string)payload["Extension"];
                var callee = Contacts(call).FirstOrDefault(c => (string)c["Extension"] == extension);
                if (callee == null) return Resp.NotFound($"No contact has extension {extension}");
                var own = Contacts(call).FirstOrDefault(c => (string)c["UserId"] == call.UserId.ToString());
                if (own == null) return Resp.Error(403, "The user has no intercom contact");
                if ((string)callee["Id"] == (string)own["Id"]) return Resp.Error(400, "A contact cannot call itself");
                // A phone holds one call: a call the user started before (on a phone since closed) was left.
                foreach (var left in Calls(call).OfType<JObject>().Where(c => (string)c["CallerUserId"] == call.UserId.ToString() && (string)c["State"] is "Ringing" or "Connected" or "Held")) left["State"] = "Ended";
                var favorites = new HashSet<string>();
                var present = Present(call, callee, favorites);
                var bridgeId = Guid.NewGuid().ToString();
                // A mobile user is reached through the phone's push service as well as the role's stream.
                var pushTokens = Guid.TryParse((string)callee["UserId"], out var calleeUserId) && call.Store.PushRegistrations.TryGetValue(calleeUserId, out var registrations)
                    ? registrations.Select(r => (string)r["PushHandle"]).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList() : new List<string>();
                var state = (string)present["Status"] is "Busy" or "NoConnection" || ((string)present["Status"] == "Offline" && pushTokens.Count == 0) ? "Rejected" : "Ringing";
                Calls(call).Add(new JObject
                {
                    ["BridgeId"] = bridgeId,
                    ["CallerUserId"] = call.UserId,
                    ["CallerClientId"] = call.ClientId,
                    ["CallerContactId"] = own["Id"],
                    ["CalleeId"] = callee["Id"],
                    ["CalleeUserId"] = callee["UserId"],
                    ["State"] = state,
                    ["Offer"] = payload["Offer"]?.DeepClone(),
                    ["StartedUtc"] = DateTime.UtcNow,
                });
                if (state == "Rejected")
                {
                    outgoing.Add((call.UserId, Message("reject", new JObject { ["BridgeId"] = bridgeId, ["ReasonCode"] = 1, ["ReasonText"] = $"{present["Name"]} is {((string)present["Status"]).ToLowerInvariant()}" })));
                }
                else
                {
                    outgoing.Add((call.UserId, Message("ringing", new JObject { ["BridgeId"] = bridgeId })));
                    // A user callee hears of the offer on its own stream, with who is calling.
                    if (Guid.TryParse((string)callee["UserId"], out var calleeUser))
                    {
                        outgoing.Add((calleeUser, Message("offer", new JObject { ["BridgeId"] = bridgeId, ["Caller"] = Present(call, own, favorites), ["Offer"] = payload["Offer"]?.DeepClone() })));
                    }
                    var caller = Present(call, own, favorites);
                    foreach (var token in pushTokens) Push(call.Store, token, VoIPPush(bridgeId, caller, (string)payload["Offer"]?["SDP"]));
                    if (callee["UserId"] == null) IntercomAnswers(call, callee, bridgeId);
                }
                resp = Resp.Json(new JObject { ["BridgeId"] = bridgeId });
            }
            else
            {
                var bridgeId = (string)payload["BridgeId"];
                var current = Calls(call).OfType<JObject>().FirstOrDefault(c => (string)c["BridgeId"] == bridgeId);
                if (current == null) return Resp.NotFound($"No call {bridgeId}");
                var isCaller = (string)current["CallerUserId"] == call.UserId.ToString();
                var isCallee = (string)current["CalleeUserId"] == call.UserId.ToString();
                if (!isCaller && !isCallee) return Resp.Error(403, "The user is not in this call");
                var state = (string)current["State"];
                if (state is "Ended" or "Rejected") return Resp.Error(409, $"The call is {state.ToLowerInvariant()}");
                Guid? other = isCaller ? (Guid.TryParse((string)current["CalleeUserId"], out var callee) ? callee : null) : (Guid)current["CallerUserId"];
                string relay;
                switch (verb)
                {
                    case "answer":
                        if (!isCallee || state != "Ringing") return Resp.Error(409, "Only the callee answers a ringing call");
                        current["State"] = "Connected";
                        current["Answer"] = payload["Answer"]?.DeepClone();
                        relay = "answer";
                        break;
                    case "icecandidate":
                        relay = "icecandidate";
                        break;
                    case "hangup":
                        current["State"] = "Ended";
                        current["EndedUtc"] = DateTime.UtcNow;
                        relay = "hangup";
                        break;
                    case "reject":
                        if (state != "Ringing") return Resp.Error(409, "Only a ringing call is rejected");
                        current["State"] = "Rejected";
                        relay = "reject";
                        break;
                    case "requesthold":
                    case "requestunhold":
                    {
                        if (state is not "Connected" and not "Held") return Resp.Error(409, "Only a connected call is held");
                        var heldBy = current["HeldBy"] as JArray ?? new JArray();
                        foreach (var mine in heldBy.Where(h => (string)h == call.UserId.ToString()).ToList()) mine.Remove();
                        if (verb == "requesthold") heldBy.Add(call.UserId.ToString());
                        current["HeldBy"] = heldBy;
                        current["State"] = heldBy.Count > 0 ? "Held" : "Connected";
                        relay = verb == "requesthold" ? "hold" : "unhold";
                        break;
                    }
                    default:
                        return Resp.NotFound($"No call/{verb}");
                }
                if (other is Guid to) outgoing.Add((to, Message(relay, (JObject)payload.DeepClone())));
                resp = Resp.Ok();
            }
        }
        // After the answer has gone back, so the caller knows the bridge id the messages name.
        _ = Task.Delay(200).ContinueWith(_ =>
        {
            foreach (var (to, msg) in outgoing)
            {
                msg["_To"] = new JArray(to.ToString());
                call.Store.RaisePluginEvent(call.RoleId, msg);
            }
        });
        return resp;
    }

    /// <summary>The intercom device picks up a call still ringing after its delay; its answer goes to the caller.</summary>
    private static void IntercomAnswers(PluginCall call, JObject intercom, string bridgeId)
    {
        var caller = call.UserId;
        _ = Task.Delay((int?)intercom["AnswersAfterMs"] ?? 2000).ContinueWith(_ =>
        {
            lock (call.Store.Lock)
            {
                var current = Calls(call).OfType<JObject>().FirstOrDefault(c => (string)c["BridgeId"] == bridgeId);
                if ((string)current?["State"] != "Ringing") return;
                current["State"] = "Connected";
            }
            var answer = new JObject { ["BridgeId"] = bridgeId, ["Answer"] = new JObject { ["Type"] = "answer", ["SDP"] = "v=0\r\no=- 2 1 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\nm=audio 9 UDP/TLS/RTP/SAVPF 111\r\na=sendrecv\r\nm=video 9 UDP/TLS/RTP/SAVPF 96\r\na=sendonly\r\n" } };
            var msg = Message("answer", answer);
            msg["_To"] = new JArray(caller.ToString());
            call.Store.RaisePluginEvent(call.RoleId, msg);
        });
    }

    /// <summary>The data of a VoIP push: the call's bridge id as its CallId, the caller and its offer.</summary>
    private static JObject VoIPPush(string bridgeId, JObject caller, string sdp) => new()
    {
        ["title"] = "Incoming call",
        ["body"] = (string)caller["Name"],
        ["uniqueId"] = Guid.NewGuid().ToString(),
        ["badge"] = "0",
        ["sourceEntity"] = (string)caller["Id"],
        ["isInMailbox"] = "false",
        ["payloadType"] = VoIPPayloadType,
        ["payload"] = new JObject { ["CallId"] = bridgeId, ["Caller"] = caller, ["Offer"] = new JObject { ["Sdp"] = sdp } }.ToString(Formatting.None),
    };

    private static Channel<JObject> PushChannel(Store store, string token) =>
        Pushes.GetOrCreateValue(store).GetOrAdd(token, _ => Channel.CreateUnbounded<JObject>());

    internal static void Push(Store store, string token, JObject data) => PushChannel(store, token).Writer.TryWrite(data);

    /// <summary>GET /push/{token}: the pushes sent to a phone's token, as server-sent events; kept until the phone reads them.</summary>
    public static async Task PushStreamAsync(HttpContext context, Store store, string token)
    {
        var reader = PushChannel(store, token).Reader;
        context.Response.ContentType = "text/event-stream";
        var aborted = context.RequestAborted;
        try
        {
            await context.Response.Body.FlushAsync(aborted);
            while (await reader.WaitToReadAsync(aborted))
            {
                while (reader.TryRead(out var data))
                {
                    await context.Response.WriteAsync($"data: {data.ToString(Formatting.None)}\n\n", aborted);
                    await context.Response.Body.FlushAsync(aborted);
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private static JObject Message(string type, JObject payload) =>
        new() { ["_Event"] = CallSignaling, ["_Data"] = new JObject { ["Type"] = type, ["Payload"] = payload } };
}
