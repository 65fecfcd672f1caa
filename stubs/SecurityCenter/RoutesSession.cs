// Stands in for the Security Center server: logon checks, server information, tokens, reports and the /Mobile* calls.
using System.Security.Cryptography;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

public static class RoutesSession
{
    public static void Map(Router r, Store store, Streams streams)
    {
        Mailbox.Watch(store, streams);
        // Reaching a route means the credentials passed (an expired password was changed on the way).
        r.Add("GET", "v2/help", (req, m) => Resp.Json(new JObject
        {
            ["Help"] = "Security Center REST stand-in",
            ["Routes"] = new JArray("v2", "v2/Entities", "v2/Entities/Transactions", "v2/EntitiesStream", "v2/reports/{Name}", "v2/Tokens/webtoken", "MobileFeatures"),
        }));
        r.Add("GET", "v2", (req, m) => Info(store, req));
        r.Add("GET", "v2/Tokens/webtoken", (req, m) => NewToken(store, req));
        r.Add("GET", "v2/Tokens/systemtoken", (req, m) => NewToken(store, req));
        r.Add("GET", "v2/Tokens/describewebtoken", (req, m) => DescribeToken(store, req));
        r.Add("GET", "v2/reports/{name}", (req, m) => Report(store, req, m.Groups["name"].Value));
        r.Add("POST", "v2/reports/alarms/{instance}/{call}", (req, m) => OldAlarmCall(store, req, int.Parse(m.Groups["instance"].Value), m.Groups["call"].Value));
        r.Add("POST", "v2/Traces", (req, m) => Resp.Ok());

        // Mobile server calls.
        r.Add("GET", "MobileFeatures", (req, m) => Features(store, null));
        r.Add("GET", "MobileFeatures/all", (req, m) => Features(store, null));
        r.Add("GET", "MobileFeatures/{id}", (req, m) => Features(store, Guid.Parse(m.Groups["id"].Value)));
        r.Add("POST", "MobileFeatures", (req, m) => RegisterFeatures(store, req));
        r.Add("DELETE", "MobileFeatures/{id}", (req, m) => RemoveFeature(store, Guid.Parse(m.Groups["id"].Value)));
        r.Add("GET", "Mobile/SessionEvent", (req, m) => Resp.Json(new JArray(streams.DrainMailbox(req.Caller.UserId).Select(e => e.ToString(Newtonsoft.Json.Formatting.None)))));
        r.Add("GET", "mobile/videoqualityinfo/{id}", (req, m) => Resp.Json(new JObject { ["StreamId"] = m.Groups["id"].Value, ["Quality"] = 0, ["Wifi"] = true, ["Sharable"] = false }));
        r.Add("POST", "MobilePushNotifications/Registration", (req, m) => Register(store, req));
        r.Add("DELETE", "MobilePushNotifications/Registration/{id}", (req, m) => Unregister(store, req, m.Groups["id"].Value));
        r.Add("GET", "MobilePushNotifications/Entries", (req, m) => { lock (store.Lock) return Resp.Json(Inbox(store, req.Caller.UserId).DeepClone()); });
        r.Add("POST", "MobilePushNotifications/EntryUpdates", (req, m) => UpdateEntries(store, req));
        r.Add("DELETE", "MobilePushNotifications/Entries/{id}", (req, m) => RemoveEntries(store, req, m.Groups["id"].Value));
        r.Add("DELETE", "MobilePushNotifications/Entries", (req, m) => RemoveEntries(store, req, null));
    }

    private static Resp Info(Store store, Req req)
    {
        var info = (JObject)store.Server.DeepClone();
        info.Remove("LogonPrivilege");
        info["ApplicationPath"] = "/";
        info["HttpPort"] = (req.Headers["Host"].ToString().Split(':').ElementAtOrDefault(1) is string port && int.TryParse(port, out var p)) ? p : 80;
        // SslEnabled is always false here, and CpuAverage and Load are always 0, where a real
        // server reports its own settings and load.
        info["SslEnabled"] = false;
        info["CpuAverage"] = 0;
        info["Load"] = 0;
        info["SupportedStreamers"] = new JArray("SignalR", "SSE");
        var fields = RoutesEntities.FieldsOf(req);
        return Resp.Json(fields == null || fields.Contains("*") ? info : RoutesEntities.Project(info, fields));
    }

    private static Resp NewToken(Store store, Req req)
    {
        var duration = double.TryParse(req.Q("Duration"), out var ms) && ms > 0 ? ms : 60 * 60 * 1000.0;
        var requested = req.Q("Privileges")?.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse).ToHashSet();
        var cookie = req.Headers["DeviceCookie"].ToString();
        if (string.IsNullOrEmpty(cookie)) cookie = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        var token = Signed(req.Caller.UserId, DateTime.UtcNow.AddMilliseconds(duration), req.Q("ApplicationType"), cookie, requested);
        lock (store.Lock) store.Tokens[token.Token] = token;
        return Resp.Json(new JObject
        {
            ["Token"] = token.Token,
            ["ValidUntil"] = token.ValidUntil,
            ["MillisecondsValid"] = (long)duration,
            ["DeviceCookie"] = cookie,
        });
    }

    /// <summary>The key tokens are signed with; the same at every start, so a token outlives a restart as a real server's does.</summary>
    private static readonly byte[] TokenKey = System.Text.Encoding.UTF8.GetBytes("Security Center stand-in web tokens");

    /// <summary>A token whose value carries what it grants, signed: "payload.signature".</summary>
    internal static TokenInfo Signed(Guid userId, DateTime validUntil, string applicationType, string cookie, HashSet<Guid> privileges)
    {
        var payload = new JObject { ["U"] = userId, ["V"] = validUntil.Ticks, ["A"] = applicationType, ["C"] = cookie, ["P"] = privileges == null ? null : new JArray(privileges.Select(p => p.ToString())) };
        var bytes = System.Text.Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None));
        var value = WebEncoders.Base64UrlEncode(bytes) + "." + WebEncoders.Base64UrlEncode(HMACSHA256.HashData(TokenKey, bytes));
        return new TokenInfo(value, userId, new DateTime(validUntil.Ticks, DateTimeKind.Utc), applicationType, cookie, privileges);
    }

    /// <summary>Reads a token this server signed (before a restart too); null when the value isn't one.</summary>
    public static TokenInfo ReadSigned(string value)
    {
        var parts = value.Split('.');
        try
        {
            if (parts.Length != 2) return null;
            var bytes = WebEncoders.Base64UrlDecode(parts[0]);
            if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(TokenKey, bytes), WebEncoders.Base64UrlDecode(parts[1]))) return null;
            var payload = JObject.Parse(System.Text.Encoding.UTF8.GetString(bytes));
            return Signed((Guid)payload["U"], new DateTime((long)payload["V"], DateTimeKind.Utc), (string)payload["A"], (string)payload["C"],
                (payload["P"] as JArray)?.Select(p => (Guid)p).ToHashSet());
        }
        catch (FormatException)
        {
            return null;
        }
    }

    private static Resp DescribeToken(Store store, Req req)
    {
        lock (store.Lock)
        {
            var granted = store.PrivilegesOf(req.Caller.User);
            DateTime? expiration = null;
            if (req.Caller.Token != null && store.Tokens.TryGetValue(req.Caller.Token, out var token))
            {
                expiration = token.ValidUntil;
                if (token.Privileges is { Count: > 0 }) granted.IntersectWith(token.Privileges);
            }
            return Resp.Json(new JObject
            {
                ["UserId"] = req.Caller.UserId,
                ["UserName"] = req.Caller.UserName,
                ["Expiration"] = expiration ?? DateTime.UtcNow.AddHours(1),
                ["GrantedPrivileges"] = new JArray(granted.Select(g => g.ToString())),
            });
        }
    }

    private static Resp OldAlarmCall(Store store, Req req, int instance, string call) => call.ToLowerInvariant() switch
    {
        "ack" => Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == instance, "AlarmAcknowledged"),
        "nack" => Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == instance, "AlarmAcknowledgedAlternate"),
        "investigate" => Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == instance, "AlarmInvestigating", "Investigating"),
        "forward" or "editcontext" => Resp.Ok(),
        _ => Resp.Error(404, $"No alarm call {call}"),
    };

    /// <summary>
    /// Reports answer the ReportResult shape: {Successful, LastResult, Source, EntityLookup,
    /// SubReportResults, Results: [{Columns: [{Name, Type}], Rows: [[...]]}]}. Alarms come from the
    /// alarm instances; every other report lists the logged events that match its parameters.
    /// </summary>
    private static Resp Report(Store store, Req req, string name)
    {
        lock (store.Lock)
        {
            var max = int.TryParse(req.Q("MaxResultsCount"), out var mx) && mx > 0 ? mx : int.MaxValue;
            DateTime? start = DateTime.TryParse(req.Q("TimeStart") ?? req.Q("TriggerTimeStart"), null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var s) ? s : null;
            DateTime? end = DateTime.TryParse(req.Q("TimeEnd") ?? req.Q("TriggerTimeEnd"), null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var e) ? e : null;
            IEnumerable<JObject> rows;
            if (string.Equals(name, "Alarms", StringComparison.OrdinalIgnoreCase))
            {
                rows = store.AlarmInstances;
                if (req.Q("States") is string states) rows = rows.Where(i => states.Split(',').Contains((string)i["State"], StringComparer.OrdinalIgnoreCase));
                if (req.Q("Alarms") is string alarms) rows = rows.Where(i => alarms.Split(',').Select(Guid.Parse).Contains((Guid)i["Guid"]));
                if (int.TryParse(req.Q("InstanceId"), out var instanceId)) rows = rows.Where(i => (int)i["InstanceID"] == instanceId);
                if (int.TryParse(req.Q("PriorityMin"), out var pmin)) rows = rows.Where(i => (int)i["Priority"] >= pmin);
                if (int.TryParse(req.Q("PriorityMax"), out var pmax)) rows = rows.Where(i => (int)i["Priority"] <= pmax);
                if (start != null) rows = rows.Where(i => (DateTime)i["TriggerTime"] >= start);
                if (end != null) rows = rows.Where(i => (DateTime)i["TriggerTime"] <= end);
            }
            else
            {
                // Any parameter carrying entity ids narrows the events to those sources.
                var sources = req.Query.Where(p => p.Key != "EntityLookup").SelectMany(p => p.Value.Split(','))
                    .Select(v => Guid.TryParse(v, out var g) ? g : Guid.Empty).Where(g => g != Guid.Empty).ToHashSet();
                rows = store.Activity;
                if (sources.Count > 0) rows = rows.Where(ev => sources.Contains((Guid)ev["SourceEntity"]));
                if ((req.Q("EventTypes") ?? req.Q("Events")) is string types) rows = rows.Where(ev => types.Split(',').Contains((string)ev["EventType"], StringComparer.OrdinalIgnoreCase));
                if (start != null) rows = rows.Where(ev => (DateTime)ev["Timestamp"] >= start);
                if (end != null) rows = rows.Where(ev => (DateTime)ev["Timestamp"] <= end);
                rows = rows.Reverse();
            }
            var list = rows.Take(max).ToList();
            var columns = list.SelectMany(o => o.Properties().Select(p => (p.Name, Type: TypeName(p.Value)))).DistinctBy(c => c.Name).ToList();
            var lookup = new JObject();
            foreach (var id in list.SelectMany(o => o.Properties().Select(p => p.Value)).Where(v => v.Type == JTokenType.String || v.Type == JTokenType.Guid)
                         .Select(v => Guid.TryParse((string)v, out var g) ? g : Guid.Empty).Where(g => store.Find(g) != null).Distinct())
            {
                lookup[id.ToString()] = store.Describe(id);
            }
            return Resp.Json(new JObject
            {
                ["Successful"] = true,
                ["LastResult"] = true,
                ["Source"] = store.Server["DirectoryGuid"],
                ["EntityLookup"] = lookup,
                ["SubReportResults"] = new JArray(),
                ["Results"] = new JArray(new JObject
                {
                    ["Columns"] = new JArray(columns.Select(c => new JObject { ["Name"] = c.Name, ["Type"] = c.Type })),
                    ["Rows"] = new JArray(list.Select(o => new JArray(columns.Select(c => o[c.Name]?.DeepClone() ?? JValue.CreateNull())))),
                }),
            });
        }
    }

    private static string TypeName(JToken value) => value.Type switch
    {
        JTokenType.Integer => "Int32",
        JTokenType.Float => "Double",
        JTokenType.Boolean => "Boolean",
        JTokenType.Date => "DateTime",
        JTokenType.String or JTokenType.Guid => Guid.TryParse((string)value, out _) ? "Guid" : "String",
        _ => "String",
    };

    private static Resp Features(Store store, Guid? id)
    {
        lock (store.Lock)
        {
            if (id == null) return Resp.Json(store.MobileFeatures.DeepClone());
            var feature = store.MobileFeatures.FirstOrDefault(f => (Guid?)f["Descriptor"]?["Id"] == id);
            return feature == null ? Resp.NotFound($"Feature {id}") : Resp.Json(feature.DeepClone());
        }
    }

    /// <summary>Registers feature descriptors; a new one is enabled when it is enabled by default.</summary>
    private static Resp RegisterFeatures(Store store, Req req)
    {
        lock (store.Lock)
        {
            foreach (JObject descriptor in req.Json() as JArray ?? new JArray())
            {
                var id = (Guid)descriptor["Id"];
                var existing = store.MobileFeatures.FirstOrDefault(f => (Guid?)f["Descriptor"]?["Id"] == id) as JObject;
                if (existing != null) existing["Descriptor"] = descriptor.DeepClone();
                else store.MobileFeatures.Add(new JObject { ["Descriptor"] = descriptor.DeepClone(), ["Enabled"] = (bool?)descriptor["EnabledByDefault"] ?? false, ["IsVisible"] = true });
            }
        }
        return Resp.Ok();
    }

    private static Resp RemoveFeature(Store store, Guid id)
    {
        lock (store.Lock)
        {
            var feature = store.MobileFeatures.FirstOrDefault(f => (Guid?)f["Descriptor"]?["Id"] == id);
            if (feature == null) return Resp.NotFound($"Feature {id}");
            feature.Remove();
        }
        return Resp.Ok();
    }

    internal static JArray Inbox(Store store, Guid user)
    {
        if (!store.Notifications.TryGetValue(user, out var inbox)) store.Notifications[user] = inbox = new JArray();
        return inbox;
    }

    private static Resp Register(Store store, Req req)
    {
        var id = Guid.NewGuid().ToString();
        lock (store.Lock)
        {
            if (!store.PushRegistrations.TryGetValue(req.Caller.UserId, out var list)) store.PushRegistrations[req.Caller.UserId] = list = new JArray();
            var registration = req.JsonObject();
            registration["RegistrationId"] = id;
            list.Add(registration);
        }
        return Resp.Json(new JObject { ["RegistrationId"] = id });
    }

    private static Resp Unregister(Store store, Req req, string id)
    {
        lock (store.Lock)
        {
            var found = store.PushRegistrations.TryGetValue(req.Caller.UserId, out var list) ? list.FirstOrDefault(r => (string)r["RegistrationId"] == id) : null;
            if (found == null) return Resp.NotFound($"Registration {id}");
            found.Remove();
        }
        return Resp.Ok();
    }

    /// <summary>Applies [{UniqueId, Read}] to the caller's notifications' read flags.</summary>
    private static Resp UpdateEntries(Store store, Req req)
    {
        lock (store.Lock)
        {
            var inbox = Inbox(store, req.Caller.UserId);
            foreach (JObject update in req.Json() as JArray ?? new JArray())
            {
                if (inbox.FirstOrDefault(n => string.Equals((string)n["UniqueId"], (string)update["UniqueId"], StringComparison.OrdinalIgnoreCase)) is JObject entry)
                {
                    entry["IsRead"] = update["Read"];
                }
            }
        }
        return Resp.Ok();
    }

    private static Resp RemoveEntries(Store store, Req req, string id)
    {
        lock (store.Lock)
        {
            var inbox = Inbox(store, req.Caller.UserId);
            foreach (var entry in inbox.Where(n => id == null || string.Equals((string)n["UniqueId"], id, StringComparison.OrdinalIgnoreCase)).ToList()) entry.Remove();
        }
        return Resp.Ok();
    }
}
