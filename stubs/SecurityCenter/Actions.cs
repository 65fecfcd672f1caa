// Stands in for the Security Center server: entity actions (POST v2/Entities/{id}/{Action}) and manager calls
// (v2/entities/{Type}/{call}); each changes the store and raises the matching events.
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

public delegate Resp EntityAction(Store store, Req req, Guid id);

public static class Actions
{
    private static readonly Dictionary<string, EntityAction> ByName = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Unlock"] = Unlock,
        ["ArmZone"] = (s, r, id) => Intrusion.Arm(s, id, r.JsonObject()),
        ["DisarmZone"] = (s, r, id) => Intrusion.Disarm(s, id),
        ["PostponeArming"] = (s, r, id) => Intrusion.Postpone(s, id, r.JsonObject()),
        ["CancelPostponeArming"] = (s, r, id) => Intrusion.CancelPostpone(s, id),
        ["TriggerIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmActivated", ("AlarmState", "InAlarm")),
        ["SilenceIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmSilenced", ("AlarmState", "Silenced")),
        ["AcknowledgeIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmAcknowledged", ("AlarmState", "Normal")),
        ["BypassInput"] = (s, r, id) => SetState(s, id, null, ("BypassedState", "Bypassed")),
        ["UnbypassInput"] = (s, r, id) => SetState(s, id, null, ("BypassedState", "NotBypassed")),
        ["TriggerOutput"] = TriggerOutput,
        ["EnableMaintenance"] = (s, r, id) => SetState(s, id, null, ("Maintenance", true), ("MaintenanceReason", r.JsonObject()["Reason"]), ("MaintenanceEndTime", r.JsonObject()["EndTime"])),
        ["DisableMaintenance"] = (s, r, id) => SetState(s, id, null, ("Maintenance", false)),
        ["ForgiveAntipassback"] = (s, r, id) => SetState(s, id, "CardholderAntipassbackForgiven"),
        ["EmergencyDoorGrantRex"] = (s, r, id) => SetState(s, id, "DoorRexOn"),
        ["EmergencyDoorReset"] = (s, r, id) => SetState(s, id, "DoorLock", ("IsLocked", true)),
        ["EmergencyDoorUnlockPostpone"] = (s, r, id) => SetState(s, id, null),
        ["Trigger"] = (s, r, id) => TriggerAlarm(s, id, r.Caller.UserId),
        ["ForceAck"] = (s, r, id) => AckInstances(s, r.Caller.UserId, i => (Guid)i["Guid"] == id, "AlarmForciblyAcked"),
        ["SafeUpdatePassword"] = SafeUpdatePassword,
        ["Activate"] = (s, r, id) => SetThreatLevel(s, id, r.JsonObject(), true),
        ["Deactivate"] = (s, r, id) => SetThreatLevel(s, id, r.JsonObject(), false),
        ["Execute"] = (s, r, id) => RunMacro(s, r, id),
        ["SendMessage"] = SendMessage,
    };

    /// <summary>Runs an entity action by name as the caller of <paramref name="req"/> (hot actions and macro steps).</summary>
    public static Resp Run(Store store, Req req, string action, Guid target, JObject body)
    {
        var found = Find(action);
        if (found == null) return Resp.Error(400, $"No action {action}");
        return found(store, req with { Method = "POST", Body = body?.ToString() ?? "" }, target);
    }

    /// <summary>
    /// Sets (or clears) a threat level on a target (an area, or the system configuration for the
    /// whole system). The level keeps its targets in "ActiveOn"; activating a level on a target
    /// replaces the level set there before.
    /// </summary>
    private static Resp SetThreatLevel(Store store, Guid id, JObject body, bool activate)
    {
        var target = Guid.TryParse((string)body["Target"], out var t) && t != Guid.Empty ? t : (Guid)store.SystemConfiguration["Id"];
        var replaced = new List<Guid>();
        lock (store.Lock)
        {
            var level = store.Find(id);
            if (level == null || (string)level["EntityType"] != "ThreatLevels") return Resp.NotFound($"Threat level {id}");
            if (store.Find(target) == null) return Resp.NotFound($"Entity {target}");
            if (activate)
            {
                foreach (var other in store.OfType("ThreatLevels").Where(o => (Guid)o["Id"] != id && Store.Guids(o["ActiveOn"]).Contains(target)))
                {
                    other["ActiveOn"] = new JArray(Store.Guids(other["ActiveOn"]).Where(g => g != target).Select(g => g.ToString()));
                    other["IsActive"] = ((JArray)other["ActiveOn"]).Count > 0;
                    replaced.Add((Guid)other["Id"]);
                }
            }
            else if (!Store.Guids(level["ActiveOn"]).Contains(target))
            {
                return Resp.Error(400, "The threat level is not set on this target");
            }
            var on = Store.Guids(level["ActiveOn"]).Where(g => g != target).ToList();
            if (activate) on.Add(target);
            level["ActiveOn"] = new JArray(on.Select(g => g.ToString()));
            level["IsActive"] = on.Count > 0;
        }
        foreach (var other in replaced)
        {
            store.Invalidated(other);
            store.RaiseEvent("ThreatLevelDeactivated", target, new JObject { ["ThreatLevel"] = other });
        }
        store.Invalidated(id);
        store.RaiseEvent(activate ? "ThreatLevelActivated" : "ThreatLevelDeactivated", target, new JObject { ["ThreatLevel"] = id });
        return Resp.Ok();
    }

    /// <summary>Runs a macro: each of its "Steps" ({Action, Target, Body}) is run in order.</summary>
    private static Resp RunMacro(Store store, Req req, Guid id)
    {
        List<JObject> steps;
        lock (store.Lock)
        {
            var macro = store.Find(id);
            if (macro == null || (string)macro["EntityType"] != "Macros") return Resp.NotFound($"Macro {id}");
            steps = (macro["Steps"] as JArray ?? new JArray()).OfType<JObject>().Select(o => (JObject)o.DeepClone()).ToList();
        }
        store.RaiseEvent("MacroStarted", id, new JObject { ["Instigator"] = req.Caller.UserId });
        var failed = 0;
        foreach (var step in steps)
        {
            var result = Run(store, req, (string)step["Action"], Guid.TryParse((string)step["Target"], out var target) ? target : Guid.Empty, step["Body"] as JObject);
            if (result.Status >= 300) failed++;
        }
        store.RaiseEvent(failed == 0 ? "MacroCompleted" : "MacroAborted", id, new JObject { ["FailedSteps"] = failed });
        return Resp.Ok();
    }

    /// <summary>Sends a message to a user, or to every member of a user group.</summary>
    private static Resp SendMessage(Store store, Req req, Guid id)
    {
        var body = req.JsonObject();
        var message = (string)body["Message"];
        if (string.IsNullOrEmpty(message)) return Resp.Error(400, "Message is required");
        List<Guid> recipients;
        lock (store.Lock)
        {
            var target = store.Find(id);
            if (target == null) return Resp.NotFound($"Entity {id}");
            recipients = (string)target["EntityType"] switch
            {
                "Users" => new List<Guid> { id },
                "UserGroups" => Store.Guids(target["Members"]).ToList(),
                _ => null,
            };
            if (recipients == null) return Resp.Error(400, "Messages go to users and user groups");
        }
        var fields = new JObject { ["Message"] = message, ["HasTimeout"] = body["TimeoutDuration"] != null, ["TimeoutDuration"] = (int?)body["TimeoutDuration"] ?? 0, ["Timestamp"] = DateTime.UtcNow, ["Sender"] = req.Caller.UserId };
        store.SendAction("SendMessage", req.Caller.UserId, recipients, fields);
        return Resp.Ok();
    }

    public static EntityAction Find(string name) => ByName.TryGetValue(name, out var action) ? action : null;

    /// <summary>Sets fields, announces the change, and raises an event when one is named.</summary>
    private static Resp SetState(Store store, Guid id, string eventType, params (string Field, JToken Value)[] changes)
    {
        lock (store.Lock)
        {
            var entity = store.Find(id);
            if (entity == null) return Resp.NotFound($"Entity {id}");
            foreach (var (field, value) in changes) Store.SetField(entity, field, value ?? JValue.CreateNull());
        }
        if (changes.Length > 0) store.Invalidated(id);
        if (eventType != null) store.RaiseEvent(eventType, id);
        return Resp.Ok();
    }

    /// <summary>Unlocks a door, then locks it again after its relock delay (seconds, default 5).</summary>
    private static Resp Unlock(Store store, Req req, Guid id)
    {
        int delay;
        lock (store.Lock)
        {
            var door = store.Find(id);
            if (door == null) return Resp.NotFound($"Door {id}");
            delay = (int?)door["DoorRelockDelay"] ?? 5;
        }
        var resp = SetState(store, id, "DoorManuallyUnlocked", ("IsLocked", false));
        _ = Task.Delay(TimeSpan.FromSeconds(Math.Max(delay, 1))).ContinueWith(_ =>
        {
            lock (store.Lock)
            {
                if (store.Find(id) is not JObject door || (bool?)door["IsLocked"] == true) return;
            }
            SetState(store, id, "DoorLock", ("IsLocked", true));
        });
        return resp;
    }

    /// <summary>
    /// Triggers an output with the behaviour given (OutputBehaviorId; none: Active): the output takes
    /// the behaviour's "OutputState", and after a pulse ("PulseDuration", seconds) the state it had before.
    /// </summary>
    private static Resp TriggerOutput(Store store, Req req, Guid id)
    {
        string state, before;
        int? pulse;
        lock (store.Lock)
        {
            var output = store.Find(id);
            if (output == null) return Resp.NotFound($"Output {id}");
            var behavior = Guid.TryParse((string)req.JsonObject()["OutputBehaviorId"], out var behaviorId) ? store.Find(behaviorId) : null;
            state = (string)behavior?["OutputState"] ?? "Active";
            pulse = (int?)behavior?["PulseDuration"];
            before = (string)output["OutputState"];
        }
        var resp = SetState(store, id, "OutputTriggered", ("OutputState", state));
        if (pulse is int seconds)
        {
            _ = Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
            {
                lock (store.Lock)
                {
                    if (store.Find(id) is not JObject output || (string)output["OutputState"] != state) return;
                }
                SetState(store, id, null, ("OutputState", before));
            });
        }
        return resp;
    }

    /// <summary>Starts a new instance of an alarm and raises AlarmTriggered.</summary>
    public static Resp TriggerAlarm(Store store, Guid alarmId, Guid triggerEntity)
    {
        int instanceId;
        int priority;
        lock (store.Lock)
        {
            var alarm = store.Find(alarmId);
            if (alarm == null || (string)alarm["EntityType"] != "Alarms") return Resp.NotFound($"Alarm {alarmId}");
            instanceId = store.NextAlarmInstance();
            priority = (int?)alarm["Priority"] ?? 1;
            store.AlarmInstances.Add(new JObject
            {
                ["InstanceID"] = instanceId,
                ["Guid"] = alarmId,
                ["TriggerTime"] = DateTime.UtcNow,
                ["CreationTime"] = DateTime.UtcNow,
                ["TriggerEntity"] = triggerEntity,
                ["TriggerEvent"] = "Manual",
                ["State"] = "Active",
                ["Priority"] = priority,
            });
        }
        store.RaiseEvent("AlarmTriggered", alarmId, new JObject
        {
            ["InstanceId"] = instanceId, ["Priority"] = priority, ["TriggerEntity"] = triggerEntity,
            ["TriggerEntityDesc"] = store.Describe(triggerEntity), ["TriggerEvent"] = "Manual",
        });
        return Resp.Json(new JObject { ["InstanceId"] = instanceId });
    }

    /// <summary>Acknowledges the active instances that match, raising one event each.</summary>
    public static Resp AckInstances(Store store, Guid user, Func<JObject, bool> which, string eventType, string state = "Acknowledged")
    {
        List<JObject> acked;
        lock (store.Lock)
        {
            acked = store.AlarmInstances.Where(i => (string)i["State"] != "Acknowledged" && which(i)).ToList();
            foreach (var instance in acked)
            {
                instance["State"] = state;
                if (state == "Acknowledged")
                {
                    instance["AckTime"] = DateTime.UtcNow;
                    instance["AckBy"] = user;
                    instance["AckByString"] = store.Describe(user);
                }
                else
                {
                    instance["InvestigatedTime"] = DateTime.UtcNow;
                    instance["InvestigatedBy"] = user;
                }
            }
        }
        if (acked.Count == 0) return Resp.Error(404, "No active alarm instance matches");
        foreach (var instance in acked)
        {
            store.RaiseEvent(eventType, (Guid)instance["Guid"], new JObject { ["InstanceId"] = instance["InstanceID"], ["AckedBy"] = user });
        }
        return Resp.Ok();
    }

    private static Resp SafeUpdatePassword(Store store, Req req, Guid id)
    {
        var body = req.JsonObject();
        lock (store.Lock)
        {
            var user = store.Find(id);
            if (user == null || (string)user["EntityType"] != "Users") return Resp.NotFound($"User {id}");
            if (req.Caller.UserId != id && (bool?)req.Caller.User["IsAdministrator"] != true) return Resp.Error(403, "Only the user or an administrator may change this password");
            if ((string)user["Password"] != (string)body["Old"]) return Resp.Json(new JObject { ["LogonResult"] = "InvalidCredentials", ["Message"] = "The old password is wrong" }, 400);
            var newPassword = (string)body["New"] ?? "";
            if (!Auth.MeetsRules(store, newPassword)) return Resp.Json(new JObject { ["Message"] = "The new password breaks the password rules", ["PasswordConstraints"] = Auth.Constraints(store) }, 400);
            user["Password"] = newPassword;
            user["PasswordExpired"] = false;
        }
        return Resp.Ok();
    }
}

/// <summary>Calls addressed to a whole entity type: v2/entities/{Type}/{call}.</summary>
public static class Managers
{
    public static Resp Call(Store store, Req req, string type, string call, string item)
    {
        var key = $"{type}/{call}".ToLowerInvariant();
        var body = req.JsonObject();
        switch (key)
        {
            case "users/currentuserinfo":
                return Resp.Json(new JObject
                {
                    ["UserGuid"] = req.Caller.UserId,
                    ["UserName"] = req.Caller.UserName,
                    ["IsAdministrator"] = (bool?)req.Caller.User["IsAdministrator"] ?? false,
                    ["DirectoryGuid"] = store.Server["DirectoryGuid"],
                });
            case "alarms/ackalarm":
                return Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == (int)body["InstanceId"], "AlarmAcknowledged");
            case "alarms/nackalarm":
                return Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == (int)body["InstanceId"], "AlarmAcknowledgedAlternate");
            case "alarms/investigatealarm":
                return Actions.AckInstances(store, req.Caller.UserId, i => (int)i["InstanceID"] == (int)body["InstanceId"], "AlarmInvestigating", "Investigating");
            case "alarms/forceackallalarms":
                return Actions.AckInstances(store, req.Caller.UserId, i => true, "AlarmForciblyAcked");
            case "alarms/editalarmcontext":
                lock (store.Lock)
                {
                    var instance = store.AlarmInstances.FirstOrDefault(i => (int)i["InstanceID"] == (int)body["InstanceId"]);
                    if (instance == null) return Resp.NotFound("Alarm instance");
                    instance["DynamicContent"] = body["Context"];
                    instance["DynamicContextBy"] = req.Caller.UserId;
                }
                return Resp.Ok();
            // This stub answers success but changes no alarm instance and raises no event, so
            // nothing is forwarded, whereas the real server's forward call passes the alarm on to
            // other recipients.
            case "alarms/forwardalarm":
                return Resp.Ok();
            case "threatlevels/activethreatlevels":
                lock (store.Lock)
                {
                    // One {Id, TargetId} per threat level set on a target.
                    return Resp.Json(new JArray(store.OfType("ThreatLevels").SelectMany(t => Store.Guids(t["ActiveOn"]).Select(target => new JObject { ["Id"] = t["Id"], ["TargetId"] = target.ToString() }))));
                }
            case "users/executehotaction":
                {
                    // The caller's own hot action: {Id, Description, Action, Target[, Body]}.
                    JObject hotAction;
                    lock (store.Lock)
                    {
                        hotAction = (req.Caller.User["HotActions"] as JArray ?? new JArray()).OfType<JObject>()
                            .FirstOrDefault(h => string.Equals((string)h["Id"], (string)body["Id"], StringComparison.OrdinalIgnoreCase))?.DeepClone() as JObject;
                    }
                    if (hotAction == null) return Resp.NotFound($"Hot action {body["Id"]}");
                    return Actions.Run(store, req, (string)hotAction["Action"], Guid.TryParse((string)hotAction["Target"], out var target) ? target : Guid.Empty, hotAction["Body"] as JObject);
                }
            case "roles/executeapirequest":
                return RoutesPlugins.Execute(store, req);
            default:
                return Resp.Error(404, $"No call {type}/{call}");
        }
    }
}
