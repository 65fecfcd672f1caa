// Stands in for the Security Center server's incident manager role (Mission Control): incidents, their
// commands and events, documents (also through /v2/ReverseProxy/{roleId}/...), icons and procedures.
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// Incidents live in the role's "v2/Incidents" list. Each keeps its "Events" (the incident's
/// history, {Type, IncidentId, ProcessTimeUtc, InstigatorId, ...fields of the type}) and its
/// "Documents" (metadata plus the file in "Data", base64). A command ({Type, ...}) posted to an
/// incident changes it and logs the event it gives; the event also goes to the role's event
/// stream for the incident's recipients.
/// </summary>
public static class PluginMissionControl
{
    // Command types (as the client numbers them) and event types.
    private const int Trigger = 1, ChangeState = 2, PlaceOnHold = 3, ChangePriority = 4, AddComment = 7, ChangeComment = 8, DeleteComment = 9,
        ChangeDescription = 10, ChangeExternalId = 11, ChangeIncidentType = 12, ChangeLocation = 13, ClearLocation = 14, TakeOwnership = 15,
        ReleaseOwnership = 16, AddNote = 17, AnswerProcedureStep = 18, Transfer = 19, Forward = 20;

    private const int StateChanged = 1, RecipientsAltered = 2, Created = 3, PriorityChanged = 4, CommentAdded = 7, CommentChanged = 8,
        CommentDeleted = 9, LocationChanged = 10, DescriptionChanged = 11, ExternalIdChanged = 12, IncidentTypeChanged = 13,
        OwnershipChanged = 14, LocationCleared = 15, NoteAdded = 16, ProcedureStepAnswered = 17, DocumentAttached = 23, DocumentDetached = 24;

    private static readonly Guid NewState = Guid.Parse("775A9416-BE54-4628-806E-80DAF4DBAE65");
    private static readonly Guid ParkedState = Guid.Parse("F397A502-3707-4454-AC50-A86155E7E89F");
    private static readonly Guid FinalStep = Guid.Parse("8B4719CE-0FB9-4A8C-B1CE-7824D77A3C48");
    private const int RecipientsSpecific = 2, AlterationForward = 2, AlterationTransfer = 3;

    /// <summary>Fields kept on an incident for the stand-in's own use, left out of answers.</summary>
    private static readonly string[] Internal = { "Events", "Documents", "ExternalId" };

    public static Resp Handle(PluginCall call)
    {
        var s = call.Segments;
        var store = call.Store;
        if (call.Method == "GET" && (call.Path.Equals("Features", StringComparison.OrdinalIgnoreCase) || call.Path.Equals("v4/Features", StringComparison.OrdinalIgnoreCase)))
        {
            lock (store.Lock) return Resp.Json(call.Data["Features"]?.DeepClone() ?? new JObject { ["WapiVersion"] = "2.0", ["Features"] = new JArray("Base_2_0") });
        }
        if (s.Length >= 3 && s[1].Equals("Icons", StringComparison.OrdinalIgnoreCase) && call.Method == "GET") return Icon(call, s[2]);
        if (s.Length == 5 && s[1].Equals("Procedures", StringComparison.OrdinalIgnoreCase) && s[3].Equals("Revisions", StringComparison.OrdinalIgnoreCase)) return Revision(call, s[2], s[4]);
        if (s.Length < 2 || !s[1].Equals("Incidents", StringComparison.OrdinalIgnoreCase)) return null;
        var v4 = s[0].Equals("v4", StringComparison.OrdinalIgnoreCase);

        switch (s.Length, call.Method)
        {
            case (2, "GET"):
                return List(call);
            case (2, "POST"):
                return TriggerIncident(call, call.Input() as JObject ?? new JObject());
            case (3, "GET"):
            {
                // isRecipient=True finds the incident only for its recipients, as the list does.
                var onlyMine = string.Equals(call.Query.GetValueOrDefault("isRecipient"), "True", StringComparison.OrdinalIgnoreCase);
                lock (store.Lock) return Find(call, s[2]) is JObject incident && (!onlyMine || IsRecipient(incident, call.UserId)) ? Resp.Json(Public(incident)) : Resp.NotFound($"Incident {s[2]}");
            }
            case (3, "POST"):
                return Command(call, s[2], call.Input() as JObject ?? new JObject());
            case (4, "GET") when s[3].Equals("Events", StringComparison.OrdinalIgnoreCase):
                return Events(call, s[2]);
            case (4, "GET") when s[3].Equals("Documents", StringComparison.OrdinalIgnoreCase):
                lock (store.Lock)
                {
                    if (Find(call, s[2]) is not JObject incident) return Resp.NotFound($"Incident {s[2]}");
                    var documents = new JArray((incident["Documents"] as JArray ?? new JArray()).OfType<JObject>().Select(DocumentInfo));
                    // v2 answers the list itself, v4 wraps it.
                    return Resp.Json(v4 ? new JObject { ["Documents"] = documents } : documents);
                }
            default:
                return null;
        }
    }

    private static JArray Incidents(PluginCall call) => call.Data["v2/Incidents"] as JArray ?? (JArray)(call.Data["v2/Incidents"] = new JArray());

    private static JObject Find(PluginCall call, string id) =>
        Incidents(call).OfType<JObject>().FirstOrDefault(i => string.Equals((string)i["Id"], id, StringComparison.OrdinalIgnoreCase));

    private static JObject Public(JObject incident)
    {
        var copy = (JObject)incident.DeepClone();
        foreach (var name in Internal) copy.Remove(name);
        return copy;
    }

    private static JObject Named(PluginCall call, string collection, JToken id) =>
        (call.Data[collection] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(o => string.Equals((string)o["Id"], (string)id, StringComparison.OrdinalIgnoreCase));

    private static bool IsRecipient(JObject incident, Guid user) =>
        (int?)incident["RecipientsMode"] == 1 || Store.Guids(incident["RecipientIds"]).Contains(user);

    /// <summary>
    /// The incidents the query asks for, newest first: isRecipient, stateIds, incidentTypeIds,
    /// priorityIds, ownerIds and locationIds (an entity id of the location) filter; offset and limit page.
    /// </summary>
    private static Resp List(PluginCall call)
    {
        var q = call.Query;
        HashSet<Guid> Ids(string key) => q.TryGetValue(key, out var v) && !string.IsNullOrEmpty(v)
            ? v.Split(',').Select(x => Guid.TryParse(x, out var g) ? g : Guid.Empty).Where(g => g != Guid.Empty).ToHashSet() : null;
        var states = Ids("stateIds");
        var types = Ids("incidentTypeIds");
        var priorities = Ids("priorityIds");
        var owners = Ids("ownerIds");
        var locations = Ids("locationIds");
        var onlyMine = string.Equals(q.GetValueOrDefault("isRecipient"), "True", StringComparison.OrdinalIgnoreCase);
        lock (call.Store.Lock)
        {
            var items = Incidents(call).OfType<JObject>()
                .Where(i => !onlyMine || IsRecipient(i, call.UserId))
                .Where(i => states == null || states.Contains((Guid)i["StateId"]))
                .Where(i => types == null || types.Contains((Guid)i["TypeId"]))
                .Where(i => priorities == null || priorities.Contains((Guid)i["PriorityId"]))
                .Where(i => owners == null || (Guid.TryParse((string)i["OwnerId"], out var o) && owners.Contains(o)))
                .Where(i => locations == null || (Guid.TryParse((string)i["Location"]?["EntityId"], out var l) && locations.Contains(l)))
                .OrderByDescending(i => (DateTime?)i["TriggerTimeUtc"] ?? DateTime.MinValue)
                .ToList();
            var offset = int.TryParse(q.GetValueOrDefault("offset"), out var off) ? off : 0;
            var limit = int.TryParse(q.GetValueOrDefault("limit"), out var lim) ? lim : items.Count;
            return Resp.Json(new JObject
            {
                ["Results"] = new JArray(items.Skip(offset).Take(limit).Select(Public)),
                ["TotalResultsCount"] = items.Count,
            });
        }
    }

    /// <summary>An incident's events, newest first, of the types asked for (eventTypes), paged.</summary>
    private static Resp Events(PluginCall call, string id)
    {
        lock (call.Store.Lock)
        {
            if (Find(call, id) is not JObject incident) return Resp.NotFound($"Incident {id}");
            var wanted = call.Query.TryGetValue("eventTypes", out var t) && !string.IsNullOrEmpty(t) ? t.Split(',').Select(int.Parse).ToHashSet() : null;
            var items = (incident["Events"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(e => wanted == null || wanted.Contains((int)e["Type"]))
                .OrderByDescending(e => (DateTime?)e["ProcessTimeUtc"] ?? DateTime.MinValue).ToList();
            var offset = int.TryParse(call.Query.GetValueOrDefault("offset"), out var off) ? off : 0;
            var limit = int.TryParse(call.Query.GetValueOrDefault("limit"), out var lim) ? lim : items.Count;
            return Resp.Json(new JObject { ["Results"] = new JArray(items.Skip(offset).Take(limit).Select(e => e.DeepClone())), ["TotalResultsCount"] = items.Count });
        }
    }

    /// <summary>
    /// TriggerIncident {IncidentTypeId, Location?, ExternalId?, Comment?}: a new incident of that
    /// type, in the New state, with the type's name, priority, colour, icon and procedure, a
    /// display id following the highest one, and the caller (or the type's recipients) as recipients.
    /// </summary>
    private static Resp TriggerIncident(PluginCall call, JObject input)
    {
        if ((int?)input["Type"] != Trigger) return Resp.Error(400, "Only incidents can be triggered here");
        var events = new List<JObject>();
        JObject incident;
        lock (call.Store.Lock)
        {
            var type = Named(call, "v2/IncidentTypes", input["IncidentTypeId"]);
            if (type == null) return Resp.Error(400, $"No incident type {input["IncidentTypeId"]}");
            if ((bool?)type["IsManuallyTriggerable"] == false) return Resp.Error(400, $"Incidents of type {type["Name"]} cannot be triggered by hand");
            var priority = Named(call, "v2/Priorities", type["PriorityId"]);
            var procedure = Named(call, "v2/Procedures", type["ProcedureId"]);
            var number = Incidents(call).OfType<JObject>().Select(i => int.TryParse(((string)i["DisplayId"] ?? "").Split('-').Last(), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
            var id = Guid.NewGuid();
            var now = DateTime.UtcNow;
            var recipients = Store.Guids(type["RecipientIds"]).ToList();
            if (!recipients.Contains(call.UserId)) recipients.Insert(0, call.UserId);
            incident = new JObject
            {
                ["Id"] = id,
                ["Name"] = type["Name"],
                ["DisplayId"] = $"INC-{number}",
                ["TypeId"] = type["Id"],
                ["Description"] = type["Description"] ?? "",
                ["StateId"] = NewState,
                ["PriorityId"] = type["PriorityId"],
                ["OwnerId"] = null,
                ["TriggerTimeUtc"] = now,
                ["IconId"] = type["IconId"] ?? Guid.Empty,
                ["ArgbColor"] = type["ArgbColor"] ?? priority?["ArgbColor"],
                ["Location"] = input["Location"]?.DeepClone(),
                ["CurrentStepId"] = procedure == null ? null : FirstStep(procedure)?["Id"],
                ["ProcedureId"] = procedure?["Id"],
                ["ProcedureRevision"] = procedure?["Revision"],
                ["ParentId"] = null,
                ["DisabledStates"] = new JArray(),
                ["RecipientIds"] = new JArray(recipients.Select(r => r.ToString())),
                ["RecipientsMode"] = RecipientsSpecific,
                ["ExternalId"] = input["ExternalId"],
                ["Events"] = new JArray(),
                ["Documents"] = new JArray(),
            };
            Incidents(call).Add(incident);
            events.Add(Log(call, incident, Created, new JObject { ["ParentId"] = null }));
            if (!string.IsNullOrEmpty((string)input["Comment"])) events.Add(Log(call, incident, CommentAdded, new JObject { ["CommentId"] = Guid.NewGuid(), ["Comment"] = input["Comment"] }));
            incident = Public(incident);
        }
        Announce(call, events);
        return Resp.Json(incident);
    }

    /// <summary>A command on an incident; answers the incident as it is afterwards.</summary>
    private static Resp Command(PluginCall call, string id, JObject input)
    {
        var events = new List<JObject>();
        JObject answer;
        Guid? revertTo = null;
        var revertAfter = 0;
        lock (call.Store.Lock)
        {
            if (Find(call, id) is not JObject incident) return Resp.NotFound($"Incident {id}");
            var type = (int?)input["Type"] ?? 0;
            JObject Ev(int eventType, JObject fields) { var e = Log(call, incident, eventType, fields); events.Add(e); return e; }
            switch (type)
            {
                case ChangeState:
                case PlaceOnHold:
                {
                    var target = type == PlaceOnHold ? ParkedState : Guid.TryParse((string)input["StateId"], out var g) ? g : Guid.Empty;
                    var error = CheckTransition(call, incident, target);
                    if (error != null) return error;
                    if (type == PlaceOnHold)
                    {
                        // On hold for the delay asked, then back to where it was.
                        revertTo = (Guid)incident["StateId"];
                        revertAfter = Math.Max((int?)input["DelayInSeconds"] ?? 0, 0);
                    }
                    incident["StateId"] = target;
                    Ev(StateChanged, new JObject { ["StateId"] = target });
                    break;
                }
                case ChangePriority:
                {
                    var priority = Named(call, "v2/Priorities", input["PriorityId"]);
                    if (priority == null) return Resp.Error(400, $"No priority {input["PriorityId"]}");
                    incident["PriorityId"] = priority["Id"];
                    if (priority["ArgbColor"] != null) incident["ArgbColor"] = priority["ArgbColor"];
                    Ev(PriorityChanged, new JObject { ["PriorityId"] = priority["Id"] });
                    break;
                }
                case AddComment:
                    if (string.IsNullOrWhiteSpace((string)input["Comment"])) return Resp.Error(400, "The comment is empty");
                    Ev(CommentAdded, new JObject { ["CommentId"] = Guid.NewGuid(), ["Comment"] = input["Comment"] });
                    break;
                case ChangeComment:
                case DeleteComment:
                {
                    var comment = (incident["Events"] as JArray).OfType<JObject>().FirstOrDefault(e => (int)e["Type"] == CommentAdded && (string)e["CommentId"] == (string)input["CommentId"]);
                    if (comment == null) return Resp.Error(400, $"No comment {input["CommentId"]}");
                    if ((Guid)comment["InstigatorId"] != call.UserId) return Resp.Error(403, "Only the author may change a comment");
                    if (type == ChangeComment) comment["Comment"] = input["Comment"];
                    Ev(type == ChangeComment ? CommentChanged : CommentDeleted, type == ChangeComment
                        ? new JObject { ["CommentId"] = comment["CommentId"], ["Comment"] = input["Comment"] }
                        : new JObject { ["CommentId"] = comment["CommentId"] });
                    break;
                }
                case ChangeDescription:
                    incident["Description"] = input["Description"] ?? "";
                    Ev(DescriptionChanged, new JObject { ["Description"] = incident["Description"] });
                    break;
                case ChangeExternalId:
                    incident["ExternalId"] = input["ExternalId"];
                    Ev(ExternalIdChanged, new JObject { ["ExternalId"] = input["ExternalId"] });
                    break;
                case ChangeIncidentType:
                {
                    var incidentType = Named(call, "v2/IncidentTypes", input["IncidentTypeId"]);
                    if (incidentType == null) return Resp.Error(400, $"No incident type {input["IncidentTypeId"]}");
                    incident["TypeId"] = incidentType["Id"];
                    Ev(IncidentTypeChanged, new JObject { ["IncidentTypeId"] = incidentType["Id"] });
                    break;
                }
                case ChangeLocation:
                    incident["Location"] = input["Location"]?.DeepClone();
                    Ev(LocationChanged, new JObject { ["Location"] = input["Location"]?.DeepClone() });
                    break;
                case ClearLocation:
                    incident["Location"] = null;
                    Ev(LocationCleared, new JObject());
                    break;
                case TakeOwnership:
                    incident["OwnerId"] = call.UserId;
                    Ev(OwnershipChanged, new JObject { ["Owner"] = call.UserId });
                    break;
                case ReleaseOwnership:
                    if (incident["OwnerId"] == null || incident["OwnerId"].Type == JTokenType.Null) return Resp.Error(400, "The incident has no owner");
                    incident["OwnerId"] = null;
                    Ev(OwnershipChanged, new JObject { ["Owner"] = null });
                    break;
                case AddNote:
                    Ev(NoteAdded, new JObject { ["DisplayText"] = input["DisplayText"], ["Payload"] = input["Payload"], ["PayloadFormat"] = input["PayloadFormat"] ?? 0 });
                    break;
                case AnswerProcedureStep:
                {
                    var error = AnswerStep(call, incident, input, out var fields);
                    if (error != null) return error;
                    Ev(ProcedureStepAnswered, fields);
                    break;
                }
                case Transfer:
                case Forward:
                {
                    var recipients = Store.Guids(input["Recipients"]).ToList();
                    if (recipients.Count == 0) return Resp.Error(400, "No recipients");
                    var before = Store.Guids(incident["RecipientIds"]).ToList();
                    var after = type == Transfer ? recipients.Distinct().ToList() : before.Concat(recipients).Distinct().ToList();
                    incident["RecipientIds"] = new JArray(after.Select(r => r.ToString()));
                    incident["RecipientsMode"] = RecipientsSpecific;
                    // A transfer hands the incident over: its owner lets go.
                    if (type == Transfer) incident["OwnerId"] = null;
                    var altered = Ev(RecipientsAltered, new JObject
                    {
                        ["AlterationType"] = type == Transfer ? AlterationTransfer : AlterationForward,
                        ["AddedRecipients"] = new JArray(after.Except(before).Select(r => r.ToString())),
                        ["RemovedRecipients"] = new JArray(before.Except(after).Select(r => r.ToString())),
                        ["RecipientsMode"] = RecipientsSpecific,
                    });
                    // The recipients the change removes hear of it too, so they drop the incident.
                    foreach (var removed in before.Except(after)) ((JArray)altered["_To"]).Add(removed.ToString());
                    break;
                }
                default:
                    return Resp.Error(400, $"Unknown incident command {type}");
            }
            answer = Public(incident);
        }
        Announce(call, events);
        if (revertTo is Guid previous)
        {
            _ = Task.Delay(TimeSpan.FromSeconds(revertAfter)).ContinueWith(_ =>
            {
                var back = new List<JObject>();
                lock (call.Store.Lock)
                {
                    if (Find(call, id) is not JObject incident || (Guid)incident["StateId"] != ParkedState) return;
                    incident["StateId"] = previous;
                    back.Add(Log(call, incident, StateChanged, new JObject { ["StateId"] = previous }));
                }
                Announce(call, back);
            });
        }
        return Resp.Json(answer);
    }

    /// <summary>A state change must name a known state that the current state leads to, not disabled on the incident.</summary>
    private static Resp CheckTransition(PluginCall call, JObject incident, Guid target)
    {
        var state = Named(call, "v2/States", target.ToString());
        if (state == null) return Resp.Error(400, $"No state {target}");
        if (Store.Guids(incident["DisabledStates"]).Contains(target)) return Resp.Error(400, $"The state {state["Name"]} is disabled on this incident");
        var current = Named(call, "v2/States", (string)incident["StateId"]);
        if (current?["OutgoingStateIds"] is JArray outgoing && !Store.Guids(outgoing).Contains(target))
        {
            return Resp.Error(400, $"An incident cannot go from {current["Name"]} to {state["Name"]}");
        }
        var allowed = Store.Guids(state["AllowedUsers"]).ToList();
        if (allowed.Count > 0 && !allowed.Contains(call.UserId)) return Resp.Error(403, $"The user may not set the state {state["Name"]}");
        return null;
    }

    private static JObject FirstStep(JObject procedure) =>
        (procedure["Steps"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(st => (bool?)st["IsFirstStep"] == true)
        ?? (procedure["Steps"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault();

    /// <summary>
    /// AnswerProcedureStep {ActionType, OptionId, Comment} on the incident's current step. Complete
    /// goes to the option's "NextStepId" (else the following step), Skip to the following step,
    /// Previous to the step answered before, Reset to the first step, Resume stays; the procedure
    /// ends on the final step after its last step.
    /// </summary>
    private static Resp AnswerStep(PluginCall call, JObject incident, JObject input, out JObject fields)
    {
        fields = null;
        var procedure = Named(call, "v2/Procedures", incident["ProcedureId"]);
        if (procedure == null) return Resp.Error(400, "The incident has no procedure");
        var steps = (procedure["Steps"] as JArray ?? new JArray()).OfType<JObject>().ToList();
        var index = steps.FindIndex(st => (string)st["Id"] == (string)incident["CurrentStepId"]);
        if (index < 0) return Resp.Error(400, "The procedure is complete");
        var step = steps[index];
        var action = (int?)input["ActionType"] ?? 0;
        var optionId = (string)input["OptionId"];
        Guid FollowingStep() => index + 1 < steps.Count ? (Guid)steps[index + 1]["Id"] : Guid.Empty;
        Guid next;
        switch (action)
        {
            case 0: // Complete
            {
                var options = (step["Options"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                var option = options.FirstOrDefault(o => string.Equals((string)o["Id"], optionId, StringComparison.OrdinalIgnoreCase));
                if (options.Count > 0 && option == null) return Resp.Error(400, $"No option {optionId} on this step");
                if ((bool?)step["IsCommentRequired"] == true && string.IsNullOrWhiteSpace((string)input["Comment"])) return Resp.Error(400, "This step needs a comment");
                next = Guid.TryParse((string)option?["NextStepId"], out var n) ? n : FollowingStep();
                break;
            }
            case 1: // Skip
                if ((bool?)step["IsSkippable"] == false) return Resp.Error(400, "This step cannot be skipped");
                next = FollowingStep();
                break;
            case 2: // Reset
                next = (Guid?)FirstStep(procedure)?["Id"] ?? Guid.Empty;
                break;
            case 3: // Previous
            {
                var previous = (incident["Events"] as JArray ?? new JArray()).OfType<JObject>()
                    .LastOrDefault(e => (int)e["Type"] == ProcedureStepAnswered && (string)e["NextStepId"] == (string)step["Id"]);
                next = previous != null ? (Guid)previous["StepId"] : index > 0 ? (Guid)steps[index - 1]["Id"] : (Guid)step["Id"];
                break;
            }
            default: // Resume
                next = (Guid)step["Id"];
                break;
        }
        // A finished procedure rests on the final step every procedure ends with.
        if (next == Guid.Empty) next = FinalStep;
        incident["CurrentStepId"] = next;
        fields = new JObject
        {
            ["ActionType"] = action,
            ["OptionId"] = string.IsNullOrEmpty(optionId) ? null : optionId,
            ["Comment"] = input["Comment"],
            ["StepId"] = step["Id"],
            ["NextStepId"] = next,
        };
        return null;
    }

    /// <summary>Appends an event to the incident's history (lock held) and returns it.</summary>
    private static JObject Log(PluginCall call, JObject incident, int type, JObject fields)
    {
        var ev = new JObject
        {
            ["Id"] = Guid.NewGuid(),
            ["Type"] = type,
            ["IncidentId"] = incident["Id"],
            ["ProcessTimeUtc"] = DateTime.UtcNow,
            ["InstigatorId"] = call.UserId,
        };
        ev.Merge(fields);
        if (incident["Events"] is not JArray events) incident["Events"] = events = new JArray();
        events.Add(ev);
        var copy = (JObject)ev.DeepClone();
        // The stream copy goes to the incident's recipients only (everyone when it is for everyone).
        if ((int?)incident["RecipientsMode"] != 1) copy["_To"] = incident["RecipientIds"]?.DeepClone() ?? new JArray();
        return copy;
    }

    /// <summary>Sends logged events to the role's event stream and tells the main channels the incident changed.</summary>
    private static void Announce(PluginCall call, List<JObject> events)
    {
        foreach (var ev in events) call.Store.RaisePluginEvent(call.RoleId, ev);
        foreach (var id in events.Select(e => (string)e["IncidentId"]).Distinct())
        {
            call.Store.RaiseEvent((string)call.Data["_ChangeEvent"] ?? "ModifiedIncident", call.RoleId, new JObject { ["IncidentId"] = id });
        }
    }

    private static Resp Icon(PluginCall call, string id)
    {
        lock (call.Store.Lock)
        {
            var icon = Named(call, "v2/Icons", id);
            if (icon == null) return Resp.NotFound($"Icon {id}");
            return Resp.Binary(Convert.FromBase64String((string)icon["Content"]), (string)icon["ContentType"] ?? "image/png");
        }
    }

    private static Resp Revision(PluginCall call, string id, string revision)
    {
        lock (call.Store.Lock)
        {
            var procedure = Named(call, "v2/Procedures", id);
            if (procedure == null) return Resp.NotFound($"Procedure {id}");
            // Earlier revisions are kept under "Revisions"; the current one is the procedure itself.
            if ((string)procedure["Revision"] == revision) return Resp.Json(procedure);
            var old = (procedure["Revisions"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(r => (string)r["Revision"] == revision);
            return old == null ? Resp.NotFound($"Revision {revision} of procedure {id}") : Resp.Json(old);
        }
    }

    private static JObject DocumentInfo(JObject document)
    {
        var copy = (JObject)document.DeepClone();
        copy.Remove("Data");
        return copy;
    }

    // ---- Documents through /v2/ReverseProxy/{roleId}/{v2|v4}/Incidents/... (raw HTTP: files go both ways) ----

    /// <summary>
    /// GET .../Incidents/{id}/Documents/{docId}/Data gives the file; DELETE .../Incidents/{id}/Documents/{docId}
    /// detaches it; POST .../Incidents/{id}/Documents (multipart, part "File") attaches one; PUT
    /// .../Incidents/Documents/{docId} replaces a document's file.
    /// </summary>
    public static async Task ReverseProxyAsync(HttpContext ctx, Store store)
    {
        var auth = Auth.Check(store, ctx.Request.Headers.Authorization, null, ctx.Request.Headers["RestAppName"]);
        Resp resp;
        if (auth.Caller == null)
        {
            resp = Resp.Json(auth.Body, auth.Status);
        }
        else if (!Guid.TryParse((string)ctx.Request.RouteValues["roleId"], out var roleId) || !store.Plugins.TryGetValue(roleId, out var data) || (string)data["_Handler"] != "MissionControl")
        {
            resp = Resp.NotFound("Role");
        }
        else
        {
            var s = ((string)ctx.Request.RouteValues["rest"] ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            var call = new PluginCall(store, new Req(ctx.Request.Method, string.Join('/', s), new(), "", auth.Caller, ctx.Request.Headers), roleId, data,
                ctx.Request.Method, string.Join('/', s), new(StringComparer.OrdinalIgnoreCase), null, null);
            IFormFile file = null;
            string description = null;
            if (ctx.Request.HasFormContentType)
            {
                var form = await ctx.Request.ReadFormAsync();
                file = form.Files.GetFile("File") ?? form.Files.FirstOrDefault();
                description = form["Description"].FirstOrDefault();
            }
            byte[] bytes = null;
            if (file != null)
            {
                using var buffer = new MemoryStream();
                await file.CopyToAsync(buffer);
                bytes = buffer.ToArray();
            }
            resp = Documents(call, s, file?.FileName, file?.ContentType, bytes, description);
        }
        ctx.Response.StatusCode = resp.Status;
        ctx.Response.ContentType = resp.ContentType;
        if (resp.Bytes != null) await ctx.Response.Body.WriteAsync(resp.Bytes);
        else await ctx.Response.WriteAsync(resp.Body ?? "");
    }

    private static Resp Documents(PluginCall call, string[] s, string fileName, string contentType, byte[] bytes, string description)
    {
        bool Is(int i, string name) => s.Length > i && s[i].Equals(name, StringComparison.OrdinalIgnoreCase);
        if (!Is(1, "Incidents")) return Resp.NotFound("Route");
        var events = new List<JObject>();
        Resp resp;
        lock (call.Store.Lock)
        {
            if (s.Length == 4 && Is(2, "Documents") && call.Method == "PUT")
            {
                // Replace the file of a document, wherever it is attached.
                var found = Incidents(call).OfType<JObject>().SelectMany(i => (i["Documents"] as JArray ?? new JArray()).OfType<JObject>().Select(d => (Incident: i, Document: d)))
                    .FirstOrDefault(p => string.Equals((string)p.Document["Id"], s[3], StringComparison.OrdinalIgnoreCase));
                if (found.Document == null) return Resp.NotFound($"Document {s[3]}");
                if (bytes == null) return Resp.Error(400, "No file");
                Fill(found.Document, fileName, contentType, bytes, call.UserId);
                found.Document["Description"] = description ?? "";
                found.Document["Revision"] = ((int?)found.Document["Revision"] ?? 0) + 1;
                return Resp.Json(DocumentInfo(found.Document));
            }
            if (s.Length < 4 || !Is(3, "Documents")) return Resp.NotFound("Route");
            if (Find(call, s[2]) is not JObject incident) return Resp.NotFound($"Incident {s[2]}");
            if (incident["Documents"] is not JArray documents) incident["Documents"] = documents = new JArray();
            var document = s.Length > 4 ? documents.OfType<JObject>().FirstOrDefault(d => string.Equals((string)d["Id"], s[4], StringComparison.OrdinalIgnoreCase)) : null;
            switch (call.Method)
            {
                case "POST" when s.Length == 4:
                    if (bytes == null) return Resp.Error(400, "No file");
                    document = new JObject { ["Id"] = Guid.NewGuid(), ["Revision"] = 1, ["Status"] = 0, ["IsArchived"] = false, ["ReadOnly"] = false, ["Description"] = description ?? "" };
                    Fill(document, fileName, contentType, bytes, call.UserId);
                    documents.Add(document);
                    events.Add(Log(call, incident, DocumentAttached, new JObject { ["DocumentId"] = document["Id"] }));
                    resp = Resp.Json(DocumentInfo(document));
                    break;
                case "GET" when document != null && (s.Length == 5 || Is(5, "Data")):
                    resp = Resp.Binary(Convert.FromBase64String((string)document["Data"] ?? ""), (string)document["ContentType"] ?? "application/octet-stream");
                    break;
                case "DELETE" when document != null && s.Length == 5:
                    document.Remove();
                    events.Add(Log(call, incident, DocumentDetached, new JObject { ["DocumentId"] = document["Id"] }));
                    resp = Resp.Ok();
                    break;
                default:
                    return document == null && s.Length > 4 ? Resp.NotFound($"Document {s[4]}") : Resp.Error(405, "Not allowed");
            }
        }
        Announce(call, events);
        return resp;
    }

    private static void Fill(JObject document, string fileName, string contentType, byte[] bytes, Guid user)
    {
        var name = string.IsNullOrEmpty(fileName) ? "document" : fileName;
        // The name keeps its extension; the file type is that extension, dot included.
        document["Name"] = name;
        document["FileType"] = Path.GetExtension(name);
        document["ContentType"] = contentType ?? "application/octet-stream";
        document["Size"] = bytes.LongLength;
        document["LastTimeModified"] = DateTime.UtcNow;
        document["UserId"] = user;
        document["Location"] = "";
        document["Uri"] = "";
        document["Payload"] = "";
        document["Data"] = Convert.ToBase64String(bytes);
    }
}
