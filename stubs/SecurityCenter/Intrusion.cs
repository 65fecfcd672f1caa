// Stands in for the Security Center server: intrusion area arming. States use the names the client reads
// (ArmingState: Disarmed, Arming, MasterArmed, PerimeterArmed, NotAllInputsDevicesAreInNormalState;
// AlarmState: Normal, InAlarm, Silenced; an input's InputState Normal/ActiveNoMask/..., BypassedState Bypassed/NotBypassed).
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

public static class Intrusion
{
    /// <summary>Pending delayed arming or postponed arming of each area, so that a disarm or cancel can stop it.</summary>
    private static readonly ConcurrentDictionary<Guid, CancellationTokenSource> Pending = new();

    /// <summary>
    /// ArmZone {Scope: Master|Perimeter, Type: Normal|Bypass|Forced, Timing: Instant|DefaultDelay|CustomDelay, CustomDelay (ms)}.
    /// A normal arming is refused while an input of the area is not normal; a bypass arming bypasses
    /// those inputs; a forced one arms anyway. A delay passes through "Arming" first.
    /// </summary>
    public static Resp Arm(Store store, Guid id, JObject body)
    {
        var scope = (string)body["Scope"] ?? "Master";
        var type = (string)body["Type"] ?? "Normal";
        var timing = (string)body["Timing"] ?? "Instant";
        if (scope is not "Master" and not "Perimeter") return Resp.Error(400, $"Unknown arming scope {scope}");
        if (!Has(store, id, Capability(scope, timing))) return Resp.Error(400, $"The area cannot be armed this way ({scope}, {timing})");
        if (type is "Forced" && !Has(store, id, "ForceArm") || type is "Bypass" && !Has(store, id, "BypassArm")) return Resp.Error(400, $"The area has no {type} arming");

        List<Guid> bypassed;
        TimeSpan delay;
        lock (store.Lock)
        {
            var area = store.Find(id);
            if (area == null || (string)area["EntityType"] != "IntrusionAreas") return Resp.NotFound($"Intrusion area {id}");
            var troubled = Inputs(store, area).Where(i => (string)i["InputState"] != "Normal" && (string)i["BypassedState"] != "Bypassed").ToList();
            if (troubled.Count > 0 && type == "Normal") return Resp.Error(400, "Not all inputs of the area are in their normal state");
            bypassed = new List<Guid>();
            if (type == "Bypass")
            {
                foreach (var input in troubled)
                {
                    input["BypassedState"] = "Bypassed";
                    bypassed.Add((Guid)input["Id"]);
                }
            }
            delay = timing switch
            {
                "CustomDelay" => TimeSpan.FromMilliseconds((long?)body["CustomDelay"] ?? 0),
                "DefaultDelay" => TimeSpan.FromSeconds((int?)area["ArmingDelay"] ?? 10),
                _ => TimeSpan.Zero,
            };
        }
        foreach (var input in bypassed) store.Invalidated(input);
        Cancel(id);
        var armed = scope + "Armed";
        if (delay <= TimeSpan.Zero) return SetArming(store, id, armed, true, "IntrusionAreaArmed");
        SetArming(store, id, "Arming", false, "IntrusionAreaArming");
        Later(store, id, delay, () => SetArming(store, id, armed, true, "IntrusionAreaArmed"));
        return Resp.Ok();
    }

    public static Resp Disarm(Store store, Guid id)
    {
        Cancel(id);
        List<Guid> released;
        lock (store.Lock)
        {
            var area = store.Find(id);
            if (area == null || (string)area["EntityType"] != "IntrusionAreas") return Resp.NotFound($"Intrusion area {id}");
            // Disarming ends the bypass of the area's inputs.
            released = Inputs(store, area).Where(i => (string)i["BypassedState"] == "Bypassed").Select(i => { i["BypassedState"] = "NotBypassed"; return (Guid)i["Id"]; }).ToList();
        }
        foreach (var input in released) store.Invalidated(input);
        return SetArming(store, id, DisarmedState(store, id), false, "IntrusionAreaDisarmed");
    }

    /// <summary>PostponeArming {Delay (ms), MasterArm, ArmingDelay (ms)}: arms later, the area staying as it is until then.</summary>
    public static Resp Postpone(Store store, Guid id, JObject body)
    {
        lock (store.Lock)
        {
            if (store.Find(id) is not JObject area || (string)area["EntityType"] != "IntrusionAreas") return Resp.NotFound($"Intrusion area {id}");
        }
        var wait = TimeSpan.FromMilliseconds(Math.Clamp((long?)body["Delay"] ?? 0, 0, 28_800_000));
        var armingDelay = Math.Clamp((long?)body["ArmingDelay"] ?? 0, 0, 28_800_000);
        var scope = (bool?)body["MasterArm"] == false ? "Perimeter" : "Master";
        Cancel(id);
        Later(store, id, wait, () => Arm(store, id, new JObject
        {
            ["Scope"] = scope, ["Type"] = Has(store, id, "ForceArm") ? "Forced" : "Normal", ["Timing"] = armingDelay > 0 ? "CustomDelay" : "Instant", ["CustomDelay"] = armingDelay,
        }));
        store.RaiseEvent("IntrusionAreaArmingPostponed", id, new JObject { ["Delay"] = (long)wait.TotalMilliseconds });
        return Resp.Ok();
    }

    public static Resp CancelPostpone(Store store, Guid id)
    {
        if (!Cancel(id)) return Resp.Error(400, "No arming is postponed on this area");
        store.RaiseEvent("IntrusionAreaArmingPostponeCanceled", id);
        return Resp.Ok();
    }

    /// <summary>The state of a disarmed area: not ready while one of its inputs is not normal.</summary>
    private static string DisarmedState(Store store, Guid id)
    {
        lock (store.Lock)
        {
            return Inputs(store, store.Find(id)).Any(i => (string)i["InputState"] != "Normal") ? "NotAllInputsDevicesAreInNormalState" : "Disarmed";
        }
    }

    private static IEnumerable<JObject> Inputs(Store store, JObject area) =>
        Store.Guids(area?["Inputs"]).Select(store.Find).Where(i => i != null);

    private static string Capability(string scope, string timing) => (timing == "Instant" ? "Instant" : "Delayed") + scope + "Arm";

    private static bool Has(Store store, Guid id, string capability)
    {
        lock (store.Lock)
        {
            var capabilities = (string)store.Find(id)?["Capabilities"] ?? "";
            return capabilities.Split(',', '|', ' ').Any(c => string.Equals(c.Trim(), capability, StringComparison.OrdinalIgnoreCase));
        }
    }

    private static Resp SetArming(Store store, Guid id, string state, bool armed, string eventType)
    {
        lock (store.Lock)
        {
            var area = store.Find(id);
            if (area == null) return Resp.NotFound($"Intrusion area {id}");
            area["ArmingState"] = state;
            area["IsArmed"] = armed;
        }
        store.Invalidated(id);
        store.RaiseEvent(eventType, id, new JObject { ["ArmingState"] = state });
        return Resp.Ok();
    }

    private static void Later(Store store, Guid id, TimeSpan delay, Action action)
    {
        var cts = new CancellationTokenSource();
        Pending[id] = cts;
        _ = Task.Delay(delay, cts.Token).ContinueWith(t =>
        {
            if (t.IsCanceled) return;
            Pending.TryRemove(new KeyValuePair<Guid, CancellationTokenSource>(id, cts));
            action();
        });
    }

    private static bool Cancel(Guid id)
    {
        if (!Pending.TryRemove(id, out var cts)) return false;
        cts.Cancel();
        return true;
    }
}
