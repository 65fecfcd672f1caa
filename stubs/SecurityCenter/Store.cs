// Stands in for the Security Center server: the in-memory store (entities, users, alarms, plug-in data), seeded from data.json.
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>One change that connected event channels may need to hear about.</summary>
public sealed record StoreChange(string Kind, Guid Id, string EntityType, JObject Event);

/// <summary>A web token handed out by v2/Tokens/webtoken.</summary>
public sealed record TokenInfo(string Token, Guid UserId, DateTime ValidUntil, string ApplicationType, string DeviceCookie, HashSet<Guid> Privileges);

/// <summary>
/// Everything the stand-in knows. All reads and writes take <see cref="Lock"/>; changes are
/// announced through <see cref="Changed"/> after the lock is released.
/// </summary>
public sealed class Store
{
    public object Lock { get; } = new();
    public JObject Server { get; private set; } = new();
    public Dictionary<Guid, JObject> Entities { get; } = new();
    public List<JObject> AlarmInstances { get; } = new();
    public List<JObject> Activity { get; } = new();
    public Dictionary<Guid, JObject> Plugins { get; } = new();
    public JArray MobileFeatures { get; private set; } = new();
    public JArray IdentityProviders { get; private set; } = new();
    public Dictionary<string, TokenInfo> Tokens { get; } = new();
    public Dictionary<Guid, JArray> Notifications { get; } = new();
    public Dictionary<Guid, JArray> PushRegistrations { get; } = new();
    private int _nextAlarmInstance = 1;

    /// <summary>Raised for every entity added, changed or removed and for every event.</summary>
    public event Action<StoreChange> Changed;

    /// <summary>Raised for every item event of a plug-in role (role id, event), for its own event streams.</summary>
    public event Action<Guid, JObject> PluginEvent;

    public void RaisePluginEvent(Guid roleId, JObject ev) => PluginEvent?.Invoke(roleId, ev);

    /// <summary>Tells whether a user has an event stream of a plug-in role open (role id, user id).</summary>
    public Func<Guid, Guid, bool> PluginListening { get; set; } = (role, user) => false;

    /// <summary>
    /// Sends an action (SendMessage, ...) to users: it goes out on their event channels as an
    /// event carrying its "ActionType" and "Recipients", and is logged like any event.
    /// </summary>
    public void SendAction(string actionType, Guid source, IEnumerable<Guid> recipients, JObject fields)
    {
        var extra = (JObject)fields.DeepClone();
        extra["ActionType"] = actionType;
        extra["Recipients"] = new JArray(recipients.Distinct().Select(r => r.ToString()));
        RaiseEvent(actionType, source, extra);
    }

    public static Store Load(string path)
    {
        var root = JObject.Parse(File.ReadAllText(path));
        var store = new Store { Server = (JObject)root["Server"] ?? new JObject() };
        foreach (JObject e in root["Entities"] ?? new JArray())
        {
            store.Entities[(Guid)e["Id"]] = e;
        }
        foreach (JObject a in root["AlarmInstances"] ?? new JArray())
        {
            store.AlarmInstances.Add(a);
            store._nextAlarmInstance = Math.Max(store._nextAlarmInstance, (int)a["InstanceID"] + 1);
        }
        foreach (JObject a in root["Activity"] ?? new JArray())
        {
            store.Activity.Add(a);
        }
        foreach (var p in (JObject)root["Plugins"] ?? new JObject())
        {
            store.Plugins[Guid.Parse(p.Key)] = (JObject)p.Value;
        }
        store.MobileFeatures = (JArray)root["MobileFeatures"] ?? new JArray();
        store.IdentityProviders = (JArray)root["IdentityProviders"] ?? new JArray();
        foreach (var n in (JObject)root["Notifications"] ?? new JObject())
        {
            store.Notifications[Guid.Parse(n.Key)] = (JArray)n.Value;
        }
        return store;
    }

    public JObject SystemConfiguration => Find(Guid.Parse("00000000-0000-0000-0000-000000000007"));

    public JObject Find(Guid id) => Entities.TryGetValue(id, out var e) ? e : null;

    public IEnumerable<JObject> OfType(string entityType) =>
        Entities.Values.Where(e => string.Equals((string)e["EntityType"], entityType, StringComparison.OrdinalIgnoreCase));

    public JObject FindUser(string name) =>
        OfType("Users").FirstOrDefault(u => string.Equals((string)u["Name"], name, StringComparison.OrdinalIgnoreCase));

    public static JToken Field(JObject o, string name) =>
        o?.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;

    public static void SetField(JObject o, string name, JToken value)
    {
        var existing = o.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        if (existing != null) existing.Value = value; else o[name] = value;
    }

    public static IEnumerable<Guid> Guids(JToken token) =>
        token is JArray arr ? arr.Select(t => Guid.TryParse(t.Type == JTokenType.Object ? (string)t["Id"] : (string)t, out var g) ? g : Guid.Empty).Where(g => g != Guid.Empty) : Enumerable.Empty<Guid>();

    /// <summary>Privileges of a user, its own plus those of its user groups.</summary>
    public HashSet<Guid> PrivilegesOf(JObject user)
    {
        var result = new HashSet<Guid>(Guids(user["Privileges"]));
        foreach (var group in OfType("UserGroups").Where(g => Guids(g["Members"]).Contains((Guid)user["Id"])))
        {
            result.UnionWith(Guids(group["Privileges"]));
        }
        return result;
    }

    public string Describe(Guid id) => (string)Find(id)?["Name"] ?? id.ToString();

    public int NextAlarmInstance() => _nextAlarmInstance++;

    // Announcements. Callers hold no lock when calling these.
    public void Invalidated(Guid id) => Announce(new StoreChange("entityInvalidated", id, TypeOf(id), null));
    public void Added(Guid id) => Announce(new StoreChange("entityAdded", id, TypeOf(id), null));
    public void Removed(Guid id, string entityType) => Announce(new StoreChange("entityRemoved", id, entityType, null));

    /// <summary>Logs an event (stamped with its time and source) and sends it to the channels.</summary>
    public JObject RaiseEvent(string eventType, Guid source, JObject extra = null)
    {
        JObject ev;
        lock (Lock)
        {
            ev = new JObject
            {
                ["EventType"] = eventType,
                ["SourceEntity"] = source,
                ["SourceEntityType"] = TypeOf(source),
                ["SourceEntityDesc"] = Describe(source),
                ["Timestamp"] = DateTime.UtcNow,
            };
            if (extra != null) ev.Merge(extra);
            Activity.Add(ev);
        }
        Announce(new StoreChange("eventReceived", source, (string)ev["SourceEntityType"], ev));
        return ev;
    }

    private string TypeOf(Guid id)
    {
        lock (Lock) return (string)Find(id)?["EntityType"];
    }

    private void Announce(StoreChange change) => Changed?.Invoke(change);
}
