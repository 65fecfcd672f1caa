// Stands in for the Security Center server's correlation reports (data sources and datums), its
// system configuration calls that create incidents and send actions (action plans run here).
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// The correlation role ("_Handler": "Correlation") keeps its data sources in "Registrations" and
/// its datums in "Datums" ({SourceId, DataType, SourceRole, MinutesAgo, Latitude, Longitude,
/// AdditionalParameters}); a datum's time is "MinutesAgo" before the query. Incidents created at a
/// location go to its "Incidents".
/// </summary>
public static class PluginCorrelation
{
    private const double EarthRadiusMeters = 6371000;

    public static void Map(Router r, Store store)
    {
        r.Add("GET", "v2/reports/CorrelationListDataSources", (req, m) => DataSources(store));
        r.Add("GET", "v2/reports/Correlation", (req, m) => Datums(store, req, byText: false));
        r.Add("GET", "v2/reports/CorrelationDefaultText", (req, m) => Datums(store, req, byText: true));
        r.Add("GET", "v2/reports/CorrelationDatumsById", (req, m) => DatumsById(store, req));
        r.Add("POST", "v2/entities/SystemConfigurations/sendaction", (req, m) => SendAction(store, req));
        r.Add("POST", "v2/entities/SystemConfigurations/incident", (req, m) => SaveIncident(store, req, create: true));
        r.Add("PUT", "v2/entities/SystemConfigurations/incident", (req, m) => SaveIncident(store, req, create: false));
    }

    private static JObject Data(Store store) =>
        store.Plugins.Values.FirstOrDefault(d => (string)d["_Handler"] == "Correlation") ?? new JObject();

    private static JArray List(JObject data, string name) => data[name] as JArray ?? (JArray)(data[name] = new JArray());

    private static Resp DataSources(Store store)
    {
        lock (store.Lock)
        {
            var rows = List(Data(store), "Registrations").OfType<JObject>().Select(registration =>
            {
                var row = (JObject)registration.DeepClone();
                // Descriptor, state management and search parameters travel as JSON text.
                foreach (var name in new[] { "Descriptor", "StateManagement", "SupportedSearchParameters", "SupportedExtendedFields" })
                {
                    if (row[name] is JObject or JArray) row[name] = row[name].ToString(Newtonsoft.Json.Formatting.None);
                }
                return row;
            }).ToList();
            return Table(rows);
        }
    }

    /// <summary>
    /// Datums of the types asked for (DataTypes, DataType), within Radius meters of CenterPoint and
    /// within TimeWindow of ReferenceTimeUtc, leaving out those an additional parameter excludes
    /// (NotEqual, NotIn); by text, those with a value containing DefaultText. Newest first.
    /// </summary>
    private static Resp Datums(Store store, Req req, bool byText)
    {
        var now = DateTime.UtcNow;
        var types = (req.Q("DataTypes") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse).ToHashSet();
        if (Guid.TryParse(req.Q("DataType"), out var type)) types.Add(type);
        var center = string.IsNullOrEmpty(req.Q("CenterPoint")) ? null : JObject.Parse(req.Q("CenterPoint"));
        var radius = double.TryParse(req.Q("Radius"), System.Globalization.CultureInfo.InvariantCulture, out var r) ? r : (double?)null;
        var reference = DateTime.TryParse(req.Q("ReferenceTimeUtc"), null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var t) ? t : now;
        var window = TimeSpan.TryParse(req.Q("TimeWindow"), out var w) ? w : (TimeSpan?)null;
        var exclusions = string.IsNullOrEmpty(req.Q("AdditionalParameters")) ? new JArray() : JArray.Parse(req.Q("AdditionalParameters"));
        var text = req.Q("DefaultText");
        var max = int.TryParse(req.Q("MaxResultsCount"), out var mx) && mx > 0 ? mx : int.MaxValue;
        lock (store.Lock)
        {
            var rows = List(Data(store), "Datums").OfType<JObject>().Select(d => Row(d, now))
                .Where(d => types.Count == 0 || types.Contains((Guid)d["DataType"]))
                .Where(d => center == null || radius == null || Distance((double)center["Latitude"], (double)center["Longitude"], (double)d["Latitude"], (double)d["Longitude"]) <= radius)
                .Where(d => window == null || ((DateTime)d["TimestampUtc"] - reference).Duration() <= window)
                .Where(d => exclusions.OfType<JObject>().All(x => !Excluded(x, Parameters(d))))
                .Where(d => !byText || string.IsNullOrEmpty(text) || ((string)d["SourceId"]).Contains(text, StringComparison.OrdinalIgnoreCase)
                    || Parameters(d).Properties().Any(p => ((string)p.Value ?? "").Contains(text, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(d => (DateTime)d["TimestampUtc"])
                .Take(max).ToList();
            return Table(rows);
        }
    }

    /// <summary>The datums named by Keys ([{SourceId, SourceRole, DataType}]), whatever their time.</summary>
    private static Resp DatumsById(Store store, Req req)
    {
        var keys = string.IsNullOrEmpty(req.Q("Keys")) ? new JArray() : JArray.Parse(req.Q("Keys"));
        lock (store.Lock)
        {
            var now = DateTime.UtcNow;
            var rows = List(Data(store), "Datums").OfType<JObject>()
                .Where(d => keys.OfType<JObject>().Any(k => (string)k["SourceId"] == (string)d["SourceId"]
                    && Guid.TryParse((string)k["SourceRole"], out var role) && role == (Guid)d["SourceRole"]
                    && Guid.TryParse((string)k["DataType"], out var dataType) && dataType == (Guid)d["DataType"]))
                .Select(d => Row(d, now)).ToList();
            return Table(rows);
        }
    }

    private static JObject Row(JObject datum, DateTime now) => new()
    {
        ["SourceId"] = datum["SourceId"],
        ["DataType"] = datum["DataType"],
        ["SourceRole"] = datum["SourceRole"],
        ["TimestampUtc"] = now.AddMinutes(-((double?)datum["MinutesAgo"] ?? 0)),
        ["Latitude"] = datum["Latitude"],
        ["Longitude"] = datum["Longitude"],
        ["AdditionalParameters"] = (datum["AdditionalParameters"] ?? new JObject()).ToString(Newtonsoft.Json.Formatting.None),
    };

    private static JObject Parameters(JObject row) => JObject.Parse((string)row["AdditionalParameters"]);

    private static bool Excluded(JObject parameter, JObject values)
    {
        var value = (string)values[(string)parameter["FieldName"] ?? ""];
        return (string)parameter["Comparison"] switch
        {
            "NotEqual" => value == (string)parameter["Value"],
            "NotIn" => ((string)parameter["Value"] ?? "").Split(',').Contains(value),
            _ => false,
        };
    }

    /// <summary>Great-circle distance in meters.</summary>
    private static double Distance(double lat1, double lon1, double lat2, double lon2)
    {
        double Rad(double degrees) => degrees * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    /// <summary>A report answer: one table whose columns are the rows' fields.</summary>
    private static Resp Table(List<JObject> rows)
    {
        var columns = rows.SelectMany(o => o.Properties().Select(p => p.Name)).Distinct().ToList();
        return Resp.Json(new JObject
        {
            ["Successful"] = true,
            ["LastResult"] = true,
            ["SubReportResults"] = new JArray(),
            ["Results"] = new JArray(new JObject
            {
                ["Columns"] = new JArray(columns.Select(c => new JObject { ["Name"] = c })),
                ["Rows"] = new JArray(rows.Select(o => new JArray(columns.Select(c => o[c]?.DeepClone() ?? JValue.CreateNull())))),
            }),
        });
    }

    /// <summary>
    /// ExecuteActionPlan runs the steps of the action plan named by Destination (as a macro runs
    /// its steps) and raises ActionPlanExecuted on it; other actions are refused.
    /// </summary>
    private static Resp SendAction(Store store, Req req)
    {
        var body = req.JsonObject();
        if ((string)body["ActionType"] != "ExecuteActionPlan") return Resp.Error(400, $"The action {body["ActionType"]} is not supported");
        var id = Guid.TryParse((string)body["Destination"], out var g) ? g : Guid.Empty;
        List<JObject> steps;
        lock (store.Lock)
        {
            var plan = store.Find(id);
            if (plan == null || (string)plan["EntityType"] != "ActionPlans") return Resp.NotFound($"Action plan {id}");
            steps = (plan["Steps"] as JArray ?? new JArray()).OfType<JObject>().Select(o => (JObject)o.DeepClone()).ToList();
        }
        var failed = steps.Count(step => Actions.Run(store, req, (string)step["Action"], Guid.TryParse((string)step["Target"], out var target) ? target : Guid.Empty, step["Body"] as JObject).Status >= 300);
        store.RaiseEvent("ActionPlanExecuted", id, new JObject { ["Instigator"] = req.Caller.UserId, ["FailedSteps"] = failed });
        return Resp.Ok();
    }

    /// <summary>
    /// An incident at a location: created with a new id (answered as {id}), or its fields changed
    /// (its Guid in the body), attached data kinds replacing those of the same kind.
    /// </summary>
    private static Resp SaveIncident(Store store, Req req, bool create)
    {
        var body = req.JsonObject();
        lock (store.Lock)
        {
            var incidents = List(Data(store), "Incidents");
            if (create)
            {
                if (string.IsNullOrWhiteSpace((string)body["Title"])) return Resp.Error(400, "The incident needs a title");
                var incident = (JObject)body.DeepClone();
                incident["Guid"] = Guid.NewGuid();
                incident["CreatedBy"] = req.Caller.UserId;
                incidents.Add(incident);
                return Resp.Json(new JObject { ["id"] = incident["Guid"] }, 201);
            }
            var found = incidents.OfType<JObject>().FirstOrDefault(i => (string)i["Guid"] == (string)body["Guid"]);
            if (found == null) return Resp.NotFound($"Incident {body["Guid"]}");
            foreach (var p in body.Properties().Where(p => p.Name is not "Guid" and not "AttachedData" && p.Value.Type != JTokenType.Null)) found[p.Name] = p.Value.DeepClone();
            if (found["AttachedData"] is not JArray attached) found["AttachedData"] = attached = new JArray();
            foreach (var kind in (body["AttachedData"] as JArray ?? new JArray()).OfType<JObject>())
            {
                attached.OfType<JObject>().Where(k => (string)k["Kind"] == (string)kind["Kind"]).ToList().ForEach(k => k.Remove());
                attached.Add(kind.DeepClone());
            }
            return Resp.Ok();
        }
    }
}
