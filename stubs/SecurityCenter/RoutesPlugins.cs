// Stands in for the plug-in roles (Mission Control incidents, Sipelia contacts, ALPR image manager, correlation):
// Roles/executeapirequest answers from each role's collections in data.json.
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// Each plug-in role keeps named collections ("v2/Incidents", "AddressBook", ...). A request URL is
/// matched to the longest collection name it starts with; what follows is an item id and, below an
/// item, a list inside the item ("v2/Incidents/{id}/Events"). Lists answer {Results,
/// TotalResultsCount} pages (offset, limit), or a plain array when the role sets "_ListShape": "Array".
/// A command posted to an item is written into it and logged in the item's "Events" as
/// {Id, Type, IncidentId, ProcessTimeUtc, InstigatorId, ...}; "_CommandEvents" maps command types
/// to event types. Those events also go to the role's event stream (Url "v2/sse").
/// </summary>
/// <summary>One request to a plug-in role, as its handler sees it.</summary>
public sealed record PluginCall(Store Store, Req Req, Guid RoleId, JObject Data, string Method, string Path,
    Dictionary<string, string> Query, string Content, string ClientId)
{
    public Guid UserId => Req.Caller.UserId;

    /// <summary>The request content as JSON (an empty object when there is none or it is not JSON).</summary>
    public JToken Input()
    {
        try { return string.IsNullOrWhiteSpace(Content) ? new JObject() : JToken.Parse(Content); }
        catch (Newtonsoft.Json.JsonReaderException) { return new JObject(); }
    }

    public string[] Segments => Path.Split('/', StringSplitOptions.RemoveEmptyEntries);
}

public static class RoutesPlugins
{
    public static void Map(Router r, Store store)
    {
        r.Add("POST", "v2/entities/Roles/executeapirequest", (req, m) => Execute(store, req));
        PluginCorrelation.Map(r, store);
    }

    /// <summary>The plug-in role a request names, by id or else by role type.</summary>
    public static Guid FindRole(Store store, JObject body)
    {
        lock (store.Lock)
        {
            var roleId = Guid.TryParse((string)body["RoleId"], out var rid) ? rid : Guid.Empty;
            if (roleId == Guid.Empty && Guid.TryParse((string)body["RoleType"], out var type))
            {
                roleId = store.OfType("Roles").Where(role => Guid.TryParse((string)role["RoleTypeId"], out var t) && t == type)
                    .Select(role => (Guid)role["Id"]).FirstOrDefault(id => store.Plugins.ContainsKey(id));
            }
            return roleId;
        }
    }

    public static Resp Execute(Store store, Req req)
    {
        var body = req.JsonObject();
        var method = ((string)body["Method"] ?? "GET").ToUpperInvariant();
        var url = ((string)body["Url"] ?? "").TrimStart('/');
        var content = (string)body["Content"];
        var roleId = FindRole(store, body);
        JObject data;
        lock (store.Lock)
        {
            if (!store.Plugins.TryGetValue(roleId, out data)) return Resp.Error(404, "No plug-in role answers this request");
        }

        var q = url.IndexOf('?');
        var path = (q < 0 ? url : url.Substring(0, q)).Trim('/');
        var query = q < 0 ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : Router.ParseQuery(url.Substring(q));
        // A role with its own rules ("_Handler") answers first; null leaves the request to the collections below.
        var call = new PluginCall(store, req, roleId, data, method, path, query, content, (string)body["Headers"]?["ClientId"]);
        var handled = (string)data["_Handler"] switch
        {
            "MissionControl" => PluginMissionControl.Handle(call),
            "Sipelia" => PluginSipelia.Handle(call),
            "AlprImageManager" => PluginAlpr.Handle(call),
            _ => null,
        };
        if (handled != null) return handled;
        if (path.Length == 0) return method == "GET" ? Resp.Ok() : Resp.Error(405, "Not allowed on the role");
        Resp resp;
        string changed = null;
        JObject itemEvent = null;
        lock (store.Lock)
        {
            var key = data.Properties().Select(p => p.Name).Where(k => !k.StartsWith('_') && (path.Equals(k, StringComparison.OrdinalIgnoreCase) || path.StartsWith(k + "/", StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(k => k.Length).FirstOrDefault();
            if (key == null) return Resp.Error(404, $"The role has no {path}");
            var rest = path.Substring(key.Length).Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (data[key] is not JArray list)
            {
                // A single object (a role's settings and the like) is read as it is.
                return method == "GET" && rest.Length == 0 ? Resp.Json(data[key]) : Resp.Error(405, $"{key} is read only");
            }
            var arrayShape = (string)data["_ListShape"] == "Array";
            JToken parsed = null;
            try { parsed = string.IsNullOrWhiteSpace(content) ? new JObject() : JToken.Parse(content); } catch (Newtonsoft.Json.JsonReaderException) { parsed = new JObject(); }
            var input = parsed as JObject ?? new JObject();

            if (rest.Length == 0)
            {
                if (method is "POST" or "PUT" && data["_CommandEvents"]?[(string)input["Type"] ?? ""] is JToken createdType)
                {
                    itemEvent = new JObject { ["Id"] = Guid.NewGuid(), ["Type"] = createdType, ["ProcessTimeUtc"] = DateTime.UtcNow, ["InstigatorId"] = req.Caller.UserId };
                }
                resp = method switch
                {
                    "GET" => Page(list, query, arrayShape),
                    "POST" or "PUT" => Create(list, input, out changed),
                    _ => Resp.Error(405, "Not allowed on a collection"),
                };
            }
            else
            {
                var item = list.OfType<JObject>().FirstOrDefault(i => string.Equals((string)i["Id"], rest[0], StringComparison.OrdinalIgnoreCase));
                if (item == null) return Resp.NotFound(rest[0]);
                if (rest.Length > 1)
                {
                    // A list held by the item, e.g. an incident's events.
                    if (item[rest[1]] is not JArray inner) item[rest[1]] = inner = new JArray();
                    resp = method == "GET" ? Page(inner, query, arrayShape) : Create(inner, input, out changed);
                    changed = (string)item["Id"];
                }
                else
                {
                    switch (method)
                    {
                        case "GET":
                            resp = Resp.Json(item);
                            break;
                        case "DELETE":
                            item.Remove();
                            changed = rest[0];
                            resp = Resp.Ok();
                            break;
                        default:
                            itemEvent = Command(data, item, input, req.Caller);
                            changed = rest[0];
                            resp = Resp.Json(item);
                            break;
                    }
                }
            }
        }
        if (itemEvent != null)
        {
            itemEvent["IncidentId"] ??= changed;
            store.RaisePluginEvent(roleId, itemEvent);
        }
        if (changed != null)
        {
            store.RaiseEvent((string)data["_ChangeEvent"] ?? "PluginDataChanged", roleId, new JObject { ["ItemId"] = changed, ["IncidentId"] = changed, ["Collection"] = path });
        }
        return resp;
    }

    /// <summary>Filters by any parameter naming an item field (comma lists allowed), then pages.</summary>
    private static Resp Page(JArray list, Dictionary<string, string> query, bool arrayShape)
    {
        IEnumerable<JObject> items = list.OfType<JObject>();
        foreach (var (key, value) in query)
        {
            if (key is "offset" or "limit" || string.IsNullOrEmpty(value)) continue;
            // "stateIds" filters the field StateId, "eventTypes" the field EventType, and so on.
            var field = key.EndsWith("s") ? key.Substring(0, key.Length - 1) : key;
            var values = value.Split(',');
            items = items.Where(i => Store.Field(i, field) is not JToken f || values.Any(v => string.Equals((string)f, v, StringComparison.OrdinalIgnoreCase) || (f is JArray a && a.Any(x => string.Equals((string)x, v, StringComparison.OrdinalIgnoreCase)))));
        }
        var all = items.ToList();
        var offset = int.TryParse(query.GetValueOrDefault("offset"), out var o) ? o : 0;
        var limit = int.TryParse(query.GetValueOrDefault("limit"), out var l) ? l : all.Count;
        var page = new JArray(all.Skip(offset).Take(limit).Select(i => i.DeepClone()));
        return arrayShape ? Resp.Json(page) : Resp.Json(new JObject { ["Results"] = page, ["TotalResultsCount"] = all.Count });
    }

    private static Resp Create(JArray list, JObject input, out string id)
    {
        var item = (JObject)input.DeepClone();
        item["Id"] ??= Guid.NewGuid();
        item["CreationTimeUtc"] ??= DateTime.UtcNow;
        list.Add(item);
        id = (string)item["Id"];
        return Resp.Json(item);
    }

    /// <summary>A command on an item: its fields (other than Type and ids) are written to the item and logged.</summary>
    private static JObject Command(JObject data, JObject item, JObject input, Caller caller)
    {
        foreach (var p in input.Properties().Where(p => p.Name is not "Type" and not "Id" and not "IncidentId" and not "Comment"))
        {
            Store.SetField(item, p.Name, p.Value.DeepClone());
        }
        if (item["Events"] is not JArray events) item["Events"] = events = new JArray();
        var ev = new JObject
        {
            ["Id"] = Guid.NewGuid(),
            ["Type"] = data["_CommandEvents"]?[(string)input["Type"] ?? ""] ?? input["Type"],
            ["IncidentId"] = item["Id"],
            ["ProcessTimeUtc"] = DateTime.UtcNow,
            ["InstigatorId"] = caller.UserId,
        };
        foreach (var p in input.Properties().Where(p => p.Name is not "Type" and not "Id" and not "IncidentId")) ev[p.Name] = p.Value.DeepClone();
        if (input["Comment"] != null) ev["CommentId"] = Guid.NewGuid();
        events.Add(ev);
        return ev;
    }
}
