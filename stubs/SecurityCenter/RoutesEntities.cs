// Stands in for the Security Center server: entities, queries, relations, actions and transactions (v2/Entities...).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

public static class RoutesEntities
{
    private static readonly HashSet<string> Hidden = new(StringComparer.OrdinalIgnoreCase) { "Password", "PasswordExpired", "Disabled" };

    private static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "Fields", "Guids", "EntityTypes", "Page", "PageSize", "ValidFlags", "DisplayHiddenFromUI", "FederatedState",
        "RoleTypeIds", "ExcludedGuids", "IncludedGuids", "QueryClauseComparisonMode", "CustomEntityTypes",
        "EntityOwnerTypes", "RunningStates", "LogicalId", "Role", "EntitySubTypes", "CustomFieldValues",
        "SpecificPartition", "CultureName",
    };

    /// <summary>Fields every entity has; an asked one the store doesn't hold answers its default.</summary>
    private static readonly Dictionary<string, JToken> EntityDefaults = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Description"] = "", ["HiddenFromUI"] = false, ["Maintenance"] = false, ["RunningState"] = "Running", ["IsFederated"] = false,
    };

    /// <summary>Common fields answered with every entity, asked or not, as Id, Name and EntityType are.</summary>
    private static readonly HashSet<string> Always = new(StringComparer.OrdinalIgnoreCase) { "Id", "Name", "EntityType", "HiddenFromUI", "Maintenance", "RunningState", "IsFederated" };

    /// <summary>Fields of one entity type, with their defaults likewise.</summary>
    private static readonly Dictionary<string, JObject> TypeDefaults = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Areas"] = new JObject { ["Link"] = Guid.Empty.ToString() },
        ["Alarms"] = new JObject { ["EnableProcedure"] = false },
        ["Users"] = new JObject { ["FirstName"] = "", ["LastName"] = "", ["EmailAddress"] = "", ["ThumbnailId"] = Guid.Empty.ToString() },
    };

    /// <summary>Copies the asked fields of an entity ("*" or none: all) and the common ones always answered.</summary>
    public static JObject Project(JObject entity, IEnumerable<string> fields)
    {
        var wanted = fields?.Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => f.Trim()).ToList();
        var all = wanted == null || wanted.Count == 0 || wanted.Contains("*");
        var result = new JObject();
        foreach (var p in entity.Properties())
        {
            if (Hidden.Contains(p.Name)) continue;
            if (all || Always.Contains(p.Name) || wanted.Any(w => string.Equals(w, p.Name, StringComparison.OrdinalIgnoreCase)))
            {
                result[p.Name] = p.Value.DeepClone();
            }
        }
        var typeDefaults = TypeDefaults.TryGetValue((string)entity["EntityType"] ?? "", out var d) ? d.Properties().Select(p => (p.Name, p.Value)) : [];
        foreach (var (name, value) in EntityDefaults.Select(p => (p.Key, p.Value)).Concat(typeDefaults))
        {
            if ((all || (Always.Contains(name) && entity["EntityType"] != null) || wanted.Contains(name, StringComparer.OrdinalIgnoreCase)) && Store.Field(entity, name) == null) result[name] = value.DeepClone();
        }
        return result;
    }

    public static List<string> FieldsOf(Req req) => req.Q("Fields")?.Split(',').ToList();

    public static void Map(Router r, Store store)
    {
        r.Add("GET", "v2/Entities", (req, m) => Query(store, req, null));
        r.Add("GET", "v2/RootEntities", (req, m) => Query(store, req, null));
        r.Add("GET", "v2/RootEntities/{type}", (req, m) => Query(store, req, m.Groups["type"].Value));
        r.Add("POST", "v2/Entities/Transactions", (req, m) => Transaction(r, req));
        r.Add("POST", "v2/Entities", (req, m) => Create(store, req));
        r.Add("GET", "v2/Entities/{seg}", (req, m) => Guid.TryParse(m.Groups["seg"].Value, out var id) ? Get(store, req, id) : Query(store, req, m.Groups["seg"].Value));
        r.Add("PUT", "v2/Entities/{id}", (req, m) => Update(store, req, Guid.Parse(m.Groups["id"].Value)));
        r.Add("DELETE", "v2/Entities/{id}", (req, m) => Delete(store, Guid.Parse(m.Groups["id"].Value)));
        foreach (var verb in new[] { "GET", "POST", "PUT", "DELETE" })
        {
            r.Add(verb, "v2/Entities/{seg}/{rel}", (req, m) => Sub(r, store, req, m.Groups["seg"].Value, m.Groups["rel"].Value, null));
            r.Add(verb, "v2/Entities/{seg}/{rel}/{item}", (req, m) => Sub(r, store, req, m.Groups["seg"].Value, m.Groups["rel"].Value, m.Groups["item"].Value));
        }
    }

    private static Resp Get(Store store, Req req, Guid id)
    {
        lock (store.Lock)
        {
            var e = store.Find(id);
            return e == null ? Resp.NotFound($"Entity {id}") : Resp.Json(Project(e, FieldsOf(req)));
        }
    }

    /// <summary>
    /// Entity search. Known parameters filter by id, type, role type, hidden flag and page; any other
    /// parameter naming a field of the entities filters on that field (text contains, list member).
    /// </summary>
    private static Resp Query(Store store, Req req, string type)
    {
        lock (store.Lock)
        {
            IEnumerable<JObject> items = store.Entities.Values;
            var types = new List<string>();
            if (type != null) types.Add(type);
            if (req.Q("EntityTypes") is string et) types.AddRange(et.Split(',', StringSplitOptions.RemoveEmptyEntries));
            if (types.Count > 0) items = items.Where(e => types.Any(t => string.Equals(t, (string)e["EntityType"], StringComparison.OrdinalIgnoreCase)));
            if (req.Q("Guids") is string g)
            {
                var ids = g.Split(',').Select(Guid.Parse).ToList();
                var candidates = items.ToHashSet();
                items = ids.Select(store.Find).Where(e => e != null && candidates.Contains(e));
            }
            if (req.Q("ExcludedGuids") is string ex)
            {
                var ids = ex.Split(',').Select(Guid.Parse).ToHashSet();
                items = items.Where(e => !ids.Contains((Guid)e["Id"]));
            }
            if (req.Q("RoleTypeIds") is string rt)
            {
                var ids = rt.Split(',').Select(Guid.Parse).ToHashSet();
                items = items.Where(e => Guid.TryParse((string)e["RoleTypeId"], out var t) && ids.Contains(t));
            }
            if (req.Q("DisplayHiddenFromUI") != "True") items = items.Where(e => (bool?)e["HiddenFromUI"] != true);
            string sortField = null;
            var descending = false;
            foreach (var (key, value) in req.Query)
            {
                // Reserved parameters this query doesn't read, such as RunningStates,
                // FederatedState or CustomFieldValues, are skipped and filter nothing in this
                // stub, while the server narrows its results by them.
                if (Reserved.Contains(key) || string.IsNullOrEmpty(value)) continue;
                if (key.EndsWith("Order", StringComparison.OrdinalIgnoreCase) && key.Length > 5)
                {
                    sortField = key.Substring(0, key.Length - 5);
                    descending = value.StartsWith("Desc", StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                var values = key is "Name" or "FirstName" or "LastName" or "FullName" ? new[] { value } : value.Split(',');
                items = items.Where(e => Matches(key == "FullName" ? new JValue($"{e["FirstName"]} {e["LastName"]}") : Store.Field(e, key), values));
            }
            var list = items.ToList();
            if (sortField != null)
            {
                list = (descending ? list.OrderByDescending(e => (string)Store.Field(e, sortField)) : list.OrderBy(e => (string)Store.Field(e, sortField))).ToList();
            }
            if (int.TryParse(req.Q("PageSize"), out var size) && size > 0)
            {
                var page = int.TryParse(req.Q("Page"), out var p) && p > 0 ? p : 1;
                list = list.Skip((page - 1) * size).Take(size).ToList();
            }
            var fields = FieldsOf(req);
            return Resp.Json(new JArray(list.Select(e => Project(e, fields))));
        }
    }

    private static bool Matches(JToken field, string[] values)
    {
        if (field == null) return false;
        if (field is JArray arr) return values.Any(v => arr.Any(t => string.Equals(t.Type == JTokenType.Object ? (string)t["Id"] : (string)t, v, StringComparison.OrdinalIgnoreCase)));
        var text = field.Type == JTokenType.Date ? ((DateTime)field).ToString("o") : (string)field ?? "";
        return values.Any(v => field.Type == JTokenType.String ? text.Contains(v, StringComparison.OrdinalIgnoreCase) : string.Equals(text, v, StringComparison.OrdinalIgnoreCase));
    }

    private static Resp Create(Store store, Req req)
    {
        var body = req.JsonObject();
        var id = Guid.NewGuid();
        lock (store.Lock)
        {
            var entity = new JObject { ["Id"] = id };
            foreach (var p in body.Properties().Where(p => p.Name != "Id")) entity[p.Name] = p.Value.DeepClone();
            if (entity["EntityType"] == null) return Resp.Error(400, "EntityType is required");
            entity["Name"] ??= $"New {(string)entity["EntityType"]}";
            entity["CreationTime"] = DateTime.UtcNow;
            store.Entities[id] = entity;
        }
        store.Added(id);
        return Resp.Json(new JObject { ["Id"] = id }, 201);
    }

    private static Resp Update(Store store, Req req, Guid id)
    {
        lock (store.Lock)
        {
            var entity = store.Find(id);
            if (entity == null) return Resp.NotFound($"Entity {id}");
            foreach (var p in req.JsonObject().Properties())
            {
                if (p.Name is "Id" or "EntityType" || Hidden.Contains(p.Name)) continue;
                Store.SetField(entity, p.Name, p.Value.DeepClone());
            }
        }
        store.Invalidated(id);
        return Resp.Ok();
    }

    private static Resp Delete(Store store, Guid id)
    {
        string type;
        lock (store.Lock)
        {
            var entity = store.Find(id);
            if (entity == null) return Resp.NotFound($"Entity {id}");
            type = (string)entity["EntityType"];
            store.Entities.Remove(id);
            // The entity leaves every list that named it.
            foreach (var other in store.Entities.Values)
            {
                foreach (var list in other.Properties().Select(p => p.Value).OfType<JArray>())
                {
                    foreach (var item in list.Where(t => t.Type == JTokenType.String && (string)t == id.ToString()).ToList()) item.Remove();
                }
            }
        }
        store.Removed(id, type);
        return Resp.Ok();
    }

    /// <summary>
    /// v2/Entities/{id}/{relation or action}[/{member}], and v2/Entities/{Type}/{manager call}.
    /// </summary>
    private static Resp Sub(Router r, Store store, Req req, string seg, string rel, string item)
    {
        if (!Guid.TryParse(seg, out var id)) return Managers.Call(store, req, seg, rel, item);
        var action = Actions.Find(rel);
        if (action != null && req.Method is "POST" or "PUT" && item == null) return action(store, req, id);

        lock (store.Lock)
        {
            var entity = store.Find(id);
            if (entity == null) return Resp.NotFound($"Entity {id}");
            var value = Store.Field(entity, rel);
            switch (req.Method)
            {
                case "GET":
                    if (item != null) return value is JArray a && a.FirstOrDefault(t => string.Equals((string)t["Id"], item, StringComparison.OrdinalIgnoreCase)) is JToken found ? Resp.Json(found) : Resp.NotFound(item);
                    return Resp.Json(Relation(store, req, entity, rel, value));
                case "POST" when value is JArray list || value == null:
                    list = value as JArray ?? new JArray();
                    var body = req.Json();
                    var member = body is JObject o && o.Count == 1 && Guid.TryParse((string)o.Properties().First().Value, out var mid) ? (JToken)mid.ToString() : body.DeepClone();
                    list.Add(member);
                    Store.SetField(entity, rel, list);
                    break;
                case "POST":
                case "PUT":
                    Store.SetField(entity, rel, req.Json().DeepClone());
                    break;
                case "DELETE":
                    if (item == null) Store.SetField(entity, rel, value is JArray ? new JArray() : JValue.CreateNull());
                    else if (value is JArray items)
                    {
                        foreach (var t in items.Where(t => string.Equals(t.Type == JTokenType.Object ? (string)t["Id"] : (string)t, item, StringComparison.OrdinalIgnoreCase)).ToList()) t.Remove();
                    }
                    break;
            }
        }
        store.Invalidated(id);
        return Resp.Ok();
    }

    /// <summary>A relation read: a list of ids gives the entities, other stored values come as they are.</summary>
    private static JToken Relation(Store store, Req req, JObject entity, string rel, JToken value)
    {
        var fields = FieldsOf(req);
        if (value is JArray arr)
        {
            if (arr.Count > 0 && arr.All(t => t.Type == JTokenType.String && Guid.TryParse((string)t, out _)))
            {
                return new JArray(Store.Guids(arr).Select(store.Find).Where(e => e != null).Select(e => Project(e, fields)));
            }
            return arr.DeepClone();
        }
        if (value != null) return value.DeepClone();
        var id = (Guid)entity["Id"];
        switch (rel.ToLowerInvariant())
        {
            case "members" when (string)entity["EntityType"] == "SystemConfigurations":
                // The system's root: the areas that no other area lists.
                var listed = store.OfType("Areas").SelectMany(a => Store.Guids(a["Members"])).ToHashSet();
                return new JArray(store.OfType("Areas").Where(a => !listed.Contains((Guid)a["Id"])).Select(a => Project(a, fields)));
            case "areas":
                // Parent areas: those listing this entity among their members.
                return new JArray(store.OfType("Areas").Where(a => Store.Guids(a["Members"]).Contains(id)).Select(a => Project(a, fields)));
            case "recursiveparentareas":
                return new JArray(ParentChain(store, id).Select(a => new JObject { ["Id"] = a["Id"], ["Name"] = a["Name"], ["EntityType"] = a["EntityType"] }));
            case "entityprivileges":
                return new JArray(store.PrivilegesOf(req.Caller.User).Select(p => p.ToString()));
            default:
                return new JArray();
        }
    }

    private static IEnumerable<JObject> ParentChain(Store store, Guid id)
    {
        var seen = new HashSet<Guid>();
        var current = id;
        while (store.OfType("Areas").FirstOrDefault(a => Store.Guids(a["Members"]).Contains(current)) is JObject parent && seen.Add((Guid)parent["Id"]))
        {
            yield return parent;
            current = (Guid)parent["Id"];
        }
    }

    /// <summary>
    /// Runs an ordered list of {Verb, Uri, Body} and answers [{StatusCode, Result}] in the same order.
    /// </summary>
    private static Resp Transaction(Router r, Req req)
    {
        var results = new JArray();
        foreach (JObject op in req.Json() as JArray ?? new JArray())
        {
            var verb = (string)op["Verb"];
            var uri = (string)op["Uri"];
            if (string.IsNullOrEmpty(verb) || string.IsNullOrEmpty(uri))
            {
                results.Add(new JObject { ["StatusCode"] = 200, ["Result"] = "" });
                continue;
            }
            var pathAndQuery = Uri.TryCreate(uri, UriKind.Absolute, out var abs) ? abs.PathAndQuery : uri;
            var body = op["Body"] switch { null => null, JValue v when v.Type == JTokenType.Null => null, JValue v => (string)v, var t => t.ToString(Formatting.None) };
            var resp = r.Dispatch(verb, pathAndQuery, body, req.Caller, req.Headers);
            results.Add(new JObject { ["StatusCode"] = resp.Status, ["Result"] = resp.Body });
        }
        return Resp.Json(results);
    }
}
