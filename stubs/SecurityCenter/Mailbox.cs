// Stands in for the Security Center server's mobile notifications: a message sent to a user, or an alarm triggered for its
// recipients, is filed in each user's mailbox (GET MobilePushNotifications/Entries), sent on the user's open event channels and
// pushed to the user's registered phones.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

public static class Mailbox
{
    public static void Watch(Store store, Streams streams) => store.Changed += change =>
    {
        if (change.Kind == "eventReceived") File(store, streams, change.Event);
    };

    private static void File(Store store, Streams streams, JObject ev)
    {
        var source = (Guid)ev["SourceEntity"];
        var payload = (JObject)ev.DeepClone();
        string title, body;
        List<Guid> recipients;
        lock (store.Lock)
        {
            switch ((string)ev["EventType"])
            {
                case "SendMessage":
                    // An action: its payload carries the action alone, so the phone reads it as the action and not an event.
                    payload.Remove("EventType");
                    recipients = Store.Guids(ev["Recipients"]).ToList();
                    title = "Message";
                    body = (string)ev["Message"];
                    break;
                case "AlarmTriggered":
                    // An alarm goes to its recipients, users or the members of user groups.
                    recipients = Store.Guids(store.Find(source)?["Recipients"])
                        .SelectMany(r => (string)store.Find(r)?["EntityType"] == "UserGroups" ? Store.Guids(store.Find(r)["Members"]) : new[] { r }).ToList();
                    title = "Alarm";
                    body = store.Describe(source);
                    break;
                default:
                    return;
            }
        }

        foreach (var user in recipients.Distinct())
        {
            var entry = new JObject
            {
                ["UniqueId"] = Guid.NewGuid(), ["Title"] = title, ["Message"] = body, ["SourceEntity"] = source, ["IsRead"] = false,
                ["PayloadType"] = (string)ev["EventType"], ["Payload"] = payload.ToString(Formatting.None), ["Timestamp"] = ev["Timestamp"], ["IsInMailbox"] = true,
            };
            List<string> tokens;
            int unread;
            lock (store.Lock)
            {
                var inbox = RoutesSession.Inbox(store, user);
                inbox.Add(entry);
                unread = inbox.Count(n => !(bool?)n["IsRead"] ?? true);
                tokens = store.PushRegistrations.TryGetValue(user, out var list)
                    ? list.Select(r => (string)r["PushHandle"]).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList() : new List<string>();
            }

            streams.Notify(user, entry);
            foreach (var token in tokens)
            {
                PluginSipelia.Push(store, token, new JObject
                {
                    ["title"] = title, ["body"] = body, ["uniqueId"] = (string)entry["UniqueId"], ["badge"] = unread.ToString(),
                    ["sourceEntity"] = source.ToString(), ["payloadType"] = (string)entry["PayloadType"], ["payload"] = (string)entry["Payload"], ["isInMailbox"] = "true",
                });
            }
        }
    }
}
