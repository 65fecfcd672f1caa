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
        ["ArmZone"] = (s, r, id) => SetState(s, id, "IntrusionAreaArmed", ("ArmingState", "Armed"), ("IsArmed", true)),
        ["DisarmZone"] = (s, r, id) => SetState(s, id, "IntrusionAreaDisarmed", ("ArmingState", "Disarmed"), ("IsArmed", false)),
        ["PostponeArming"] = (s, r, id) => SetState(s, id, "IntrusionAreaArmingPostponed", ("ArmingState", "ArmingPostponed")),
        ["CancelPostponeArming"] = (s, r, id) => SetState(s, id, "IntrusionAreaArmingPostponeCanceled", ("ArmingState", "Disarmed")),
        ["TriggerIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmActivated", ("AlarmState", "Active")),
        ["SilenceIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmSilenced", ("AlarmState", "Silenced")),
        ["AcknowledgeIntrusionAlarm"] = (s, r, id) => SetState(s, id, "IntrusionAreaAlarmAcknowledged", ("AlarmState", "Normal")),
        ["TriggerOutput"] = (s, r, id) => SetState(s, id, "OutputTriggered", ("State", r.JsonObject()["OutputState"] ?? "Active")),
        ["EnableMaintenance"] = (s, r, id) => SetState(s, id, null, ("Maintenance", true), ("MaintenanceReason", r.JsonObject()["Reason"]), ("MaintenanceEndTime", r.JsonObject()["EndTime"])),
        ["DisableMaintenance"] = (s, r, id) => SetState(s, id, null, ("Maintenance", false)),
        ["ForgiveAntipassback"] = (s, r, id) => SetState(s, id, "CardholderAntipassbackForgiven"),
        ["EmergencyDoorGrantRex"] = (s, r, id) => SetState(s, id, "DoorRexOn"),
        ["EmergencyDoorReset"] = (s, r, id) => SetState(s, id, "DoorLock", ("IsLocked", true)),
        ["EmergencyDoorUnlockPostpone"] = (s, r, id) => SetState(s, id, null),
        ["Trigger"] = (s, r, id) => TriggerAlarm(s, id, r.Caller.UserId),
        ["ForceAck"] = (s, r, id) => AckInstances(s, r.Caller.UserId, i => (Guid)i["Guid"] == id, "AlarmForciblyAcked"),
        ["SafeUpdatePassword"] = SafeUpdatePassword,
    };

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
            case "alarms/forwardalarm":
                return Resp.Ok();
            case "threatlevels/activethreatlevels":
                lock (store.Lock)
                {
                    return Resp.Json(new JArray(store.OfType("ThreatLevels").Where(t => (bool?)t["IsActive"] == true).Select(t => RoutesEntities.Project(t, null))));
                }
            case "roles/executeapirequest":
                return RoutesPlugins.Execute(store, req);
            default:
                return Resp.Error(404, $"No call {type}/{call}");
        }
    }
}
