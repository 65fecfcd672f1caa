// Stands in for the Security Center server: the event channels. Server-sent events on v2/EntitiesStream
// (commands posted to v2/EntitiesStream/{SessionId}/invoke) and the SignalR 2 hub protocol on /signalr
// (server-sent-events and long-polling transports); both carry entityInvalidated/Added/Removed, eventReceived and the user's
// notificationReceived.
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Channels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>One connected event channel, its subscription filter and its outgoing queue.</summary>
public sealed class StreamSession
{
    public string Id { get; } = Guid.NewGuid().ToString();
    public Guid RestSessionId { get; } = Guid.NewGuid();
    public Caller Caller { get; init; }
    /// <summary>Null for the SSE channel; the hub name the client asked for on SignalR.</summary>
    public string HubName { get; init; }
    public Channel<JObject> Out { get; } = Channel.CreateUnbounded<JObject>();
    public HashSet<Guid> Entities { get; } = new();
    public HashSet<string> EventTypes { get; } = new(StringComparer.OrdinalIgnoreCase);
    public HashSet<string> EntityTypes { get; } = new(StringComparer.OrdinalIgnoreCase);
    public long MessageId;
    public bool Closed;
    /// <summary>Open connect or poll requests; a hub session with none for two minutes is dropped.</summary>
    public int Active;
    public DateTime LastSeen = DateTime.UtcNow;

    public bool Wants(StoreChange change)
    {
        // An action sent to users reaches their channels whatever the filter.
        if (change.Event?["Recipients"] is JArray recipients) return Store.Guids(recipients).Contains(Caller.UserId);
        lock (this)
        {
            var entityMatch = Entities.Contains(change.Id) || (change.EntityType != null && EntityTypes.Contains(change.EntityType));
            if (change.Kind != "eventReceived") return entityMatch;
            var typeMatch = EventTypes.Contains((string)change.Event["EventType"]);
            return (entityMatch && (EventTypes.Count == 0 || typeMatch)) || (typeMatch && Entities.Count == 0 && EntityTypes.Count == 0);
        }
    }

    /// <summary>Applies SetFilter / AddToFilter / RemoveFromFilter with the filter JSON the client sends.</summary>
    public void ApplyFilter(string method, string json)
    {
        var filter = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
        var entities = Store.Guids(new JArray((filter["Entities"] as JArray ?? new JArray()).Select(t => t.Type == JTokenType.Object ? t["Key"] : t)));
        var eventTypes = (filter["EventTypes"] as JArray ?? new JArray()).Select(t => (string)t);
        var entityTypes = (filter["EntityTypes"] as JArray ?? new JArray()).Select(t => t.Type == JTokenType.Object ? (string)t["Key"] : (string)t);
        lock (this)
        {
            if (method == "SetFilter")
            {
                Entities.Clear();
                EventTypes.Clear();
                EntityTypes.Clear();
            }
            if (method == "RemoveFromFilter")
            {
                Entities.ExceptWith(entities);
                EventTypes.ExceptWith(eventTypes);
                EntityTypes.ExceptWith(entityTypes);
            }
            else
            {
                Entities.UnionWith(entities);
                EventTypes.UnionWith(eventTypes);
                EntityTypes.UnionWith(entityTypes);
            }
        }
    }
}

public sealed class Streams
{
    private static readonly TimeSpan IdleEvery = TimeSpan.FromSeconds(5);
    private readonly ConcurrentDictionary<string, StreamSession> _sessions = new();
    private readonly ConcurrentDictionary<Guid, ConcurrentQueue<JObject>> _mailbox = new();
    private readonly Store _store;

    private readonly ConcurrentDictionary<Guid, PluginListener> _pluginListeners = new();

    /// <summary>One open event stream of a plug-in role: whose it is and where its events go.</summary>
    private sealed record PluginListener(Guid Role, Guid User, string ClientId, Channel<JObject> Out);

    public Streams(Store store, Router router)
    {
        _store = store;
        store.Changed += OnChanged;
        store.PluginEvent += (role, ev) =>
        {
            // "_To" names the users an event is for (none: every listener of the role).
            var to = Store.Guids(ev["_To"]).ToHashSet();
            foreach (var listener in _pluginListeners.Values.Where(l => l.Role == role && (ev["_To"] == null || to.Contains(l.User)))) listener.Out.Writer.TryWrite(ev);
        };
        store.PluginListening = (role, user) => _pluginListeners.Values.Any(l => l.Role == role && l.User == user);
    }

    /// <summary>
    /// A plug-in role's own event stream. As JSON (Url "v2/sse"): one object per item event, back
    /// to back, with {"Type":1000} keep-alives. As server-sent events (Url "SSE"): "event: {_Event}"
    /// and "data: {_Data}" blocks, with comment keep-alives. It stays open until the client goes away.
    /// </summary>
    public async Task PluginStreamAsync(HttpContext ctx, Guid roleId, Guid userId, string clientId, bool sse)
    {
        var id = Guid.NewGuid();
        var channel = Channel.CreateUnbounded<JObject>();
        _pluginListeners[id] = new PluginListener(roleId, userId, clientId, channel);
        ctx.Response.StatusCode = 200;
        ctx.Response.ContentType = sse ? "text/event-stream" : "application/json";
        var token = ctx.RequestAborted;
        try
        {
            await ctx.Response.Body.FlushAsync(token);
            while (!token.IsCancellationRequested)
            {
                using var wait = CancellationTokenSource.CreateLinkedTokenSource(token);
                wait.CancelAfter(TimeSpan.FromSeconds(10));
                string text;
                try
                {
                    var message = await channel.Reader.ReadAsync(wait.Token);
                    if (sse)
                    {
                        text = $"event: {(string)message["_Event"] ?? "message"}\ndata: {message["_Data"]?.ToString(Formatting.None) ?? "{}"}\n\n";
                    }
                    else
                    {
                        var plain = (JObject)message.DeepClone();
                        foreach (var hidden in plain.Properties().Where(p => p.Name.StartsWith('_')).ToList()) hidden.Remove();
                        text = plain.ToString(Formatting.None) + "\n";
                    }
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    text = sse ? ": keep-alive\n\n" : new JObject { ["Type"] = 1000, ["ProcessTimeUtc"] = DateTime.UtcNow }.ToString(Formatting.None) + "\n";
                }
                await WriteAsync(ctx, text, token);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            _pluginListeners.TryRemove(id, out _);
        }
    }

    /// <summary>Sends a new mailbox entry of a user on each of the user's open event channels, as notificationReceived.</summary>
    public void Notify(Guid user, JObject entry)
    {
        foreach (var session in _sessions.Values.Where(s => !s.Closed && s.Caller.UserId == user))
        {
            session.Out.Writer.TryWrite(session.HubName == null
                ? new JObject { ["MsgType"] = "notificationReceived", ["Payload"] = entry.DeepClone() }
                : new JObject { ["H"] = session.HubName, ["M"] = "notificationReceived", ["A"] = new JArray(entry.ToString(Formatting.None)) });
        }
    }

    public IEnumerable<JObject> DrainMailbox(Guid user)
    {
        var result = new List<JObject>();
        if (_mailbox.TryGetValue(user, out var queue))
        {
            while (queue.TryDequeue(out var ev)) result.Add(ev);
        }
        return result;
    }

    private void OnChanged(StoreChange change)
    {
        foreach (var stale in _sessions.Values.Where(s => s.Active == 0 && DateTime.UtcNow - s.LastSeen > TimeSpan.FromMinutes(2)).ToList())
        {
            Close(stale.Id);
        }
        foreach (var session in _sessions.Values.Where(s => !s.Closed && s.Wants(change)))
        {
            var flags = 4294967295L;
            JObject message;
            if (session.HubName == null)
            {
                JObject payload = change.Kind switch
                {
                    "eventReceived" => (JObject)change.Event.DeepClone(),
                    "entityInvalidated" => new JObject { ["Id"] = change.Id, ["EntityType"] = change.EntityType, ["Validflags"] = flags },
                    _ => new JObject { ["Id"] = change.Id, ["EntityType"] = change.EntityType },
                };
                message = new JObject { ["MsgType"] = change.Kind, ["Payload"] = payload };
            }
            else
            {
                JArray args = change.Kind switch
                {
                    "eventReceived" => new JArray(change.Event.ToString(Formatting.None)),
                    "entityInvalidated" => new JArray(change.Id, change.EntityType, flags),
                    _ => new JArray(change.Id, change.EntityType),
                };
                message = new JObject { ["H"] = session.HubName, ["M"] = change.Kind, ["A"] = args };
            }
            session.Out.Writer.TryWrite(message);
            if (change.Kind == "eventReceived")
            {
                _mailbox.GetOrAdd(session.Caller.UserId, _ => new ConcurrentQueue<JObject>()).Enqueue((JObject)change.Event.DeepClone());
                while (_mailbox[session.Caller.UserId].Count > 100) _mailbox[session.Caller.UserId].TryDequeue(out _);
            }
        }
    }

    public void MapEndpoints(WebApplication app)
    {
        app.MapGet("/v2/EntitiesStream", SseAsync);
        app.MapPost("/v2/EntitiesStream/{id}/invoke", InvokeSseAsync);
        app.MapGet("/signalr/negotiate", NegotiateAsync);
        app.MapMethods("/signalr/connect", new[] { "GET", "POST" }, ConnectAsync);
        app.MapMethods("/signalr/reconnect", new[] { "GET", "POST" }, ConnectAsync);
        app.MapMethods("/signalr/poll", new[] { "GET", "POST" }, PollAsync);
        app.MapGet("/signalr/start", ctx => WriteJsonAsync(ctx, 200, new JObject { ["Response"] = "started" }));
        app.MapGet("/signalr/ping", ctx => WriteJsonAsync(ctx, 200, new JObject { ["Response"] = "pong" }));
        app.MapPost("/signalr/send", SendAsync);
        app.MapPost("/signalr/abort", ctx =>
        {
            Close(ctx.Request.Query["connectionToken"]);
            return Task.CompletedTask;
        });
    }

    private Caller Authenticate(HttpContext ctx, out AuthResult result)
    {
        result = Auth.Check(_store, ctx.Request.Headers.Authorization, null, ctx.Request.Headers["RestAppName"]);
        return result.Caller;
    }

    private static async Task WriteJsonAsync(HttpContext ctx, int status, JToken body)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        await ctx.Response.WriteAsync(body?.ToString(Formatting.None) ?? "");
    }

    private void Close(string id)
    {
        if (id != null && _sessions.TryRemove(id, out var session))
        {
            session.Closed = true;
            session.Out.Writer.TryComplete();
        }
    }

    // ---- Server-sent events on v2/EntitiesStream ----

    private async Task SseAsync(HttpContext ctx)
    {
        if (Authenticate(ctx, out var auth) is not Caller caller)
        {
            await WriteJsonAsync(ctx, auth.Status, auth.Body);
            return;
        }
        var session = new StreamSession { Caller = caller };
        _sessions[session.Id] = session;
        ctx.Response.Headers["SessionId"] = session.Id;
        ctx.Response.Headers.CacheControl = "no-cache";
        ctx.Response.ContentType = "text/event-stream";
        await ctx.Response.Body.FlushAsync();
        await PumpAsync(ctx, session, m => "data:" + m.ToString(Formatting.None) + "\n\n",
            new JObject { ["MsgType"] = "idle", ["Payload"] = new JObject() }, first: new JObject { ["MsgType"] = "connectionid", ["Payload"] = new JObject { ["Id"] = session.Id } });
    }

    /// <summary>Writes queued messages as they come, and an idle message when nothing came for a while.</summary>
    private async Task PumpAsync(HttpContext ctx, StreamSession session, Func<JObject, string> frame, JObject idle, JObject first = null, string preamble = null)
    {
        var token = ctx.RequestAborted;
        Interlocked.Increment(ref session.Active);
        try
        {
            if (preamble != null) await WriteAsync(ctx, preamble, token);
            if (first != null) await WriteAsync(ctx, frame(first), token);
            while (!token.IsCancellationRequested && !session.Closed)
            {
                using var wait = CancellationTokenSource.CreateLinkedTokenSource(token);
                wait.CancelAfter(IdleEvery);
                try
                {
                    var message = await session.Out.Reader.ReadAsync(wait.Token);
                    await WriteAsync(ctx, frame(message), token);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    await WriteAsync(ctx, frame(idle), token);
                }
                catch (ChannelClosedException)
                {
                    break;
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            Interlocked.Decrement(ref session.Active);
            session.LastSeen = DateTime.UtcNow;
            if (session.HubName == null) Close(session.Id);
        }
    }

    private static async Task WriteAsync(HttpContext ctx, string text, CancellationToken token)
    {
        await ctx.Response.Body.WriteAsync(Encoding.UTF8.GetBytes(text), token);
        await ctx.Response.Body.FlushAsync(token);
    }

    private async Task InvokeSseAsync(HttpContext ctx, string id)
    {
        if (Authenticate(ctx, out var auth) is null)
        {
            await WriteJsonAsync(ctx, auth.Status, auth.Body);
            return;
        }
        if (!_sessions.TryGetValue(id, out var session))
        {
            await WriteJsonAsync(ctx, 404, new JObject { ["Message"] = "No such stream session" });
            return;
        }
        var body = JObject.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
        var result = Invoke(session, (string)body["Method"], body["Params"] as JArray ?? new JArray());
        await WriteJsonAsync(ctx, 200, result);
    }

    /// <summary>The streamer's hub methods, shared by both channels.</summary>
    private JToken Invoke(StreamSession session, string method, JArray args)
    {
        switch (method)
        {
            case "VerifyConnection":
                return new JObject { ["LoginResult"] = 200, ["SessionId"] = session.RestSessionId, ["UserId"] = session.Caller.UserId };
            case "SetFilter":
            case "AddToFilter":
            case "RemoveFromFilter":
                session.ApplyFilter(method, (string)args.FirstOrDefault());
                return null;
            case "Disconnect":
                Close(session.Id);
                return null;
            case "GetApplicationId":
                lock (_store.Lock) return _store.Server["MobileApplicationId"] ?? Guid.Empty.ToString();
            default:
                return null;
        }
    }

    // ---- SignalR 2 hub protocol on /signalr ----

    private async Task NegotiateAsync(HttpContext ctx)
    {
        if (Authenticate(ctx, out var auth) is not Caller caller)
        {
            await WriteJsonAsync(ctx, auth.Status, auth.Body);
            return;
        }
        var hubs = JArray.Parse(ctx.Request.Query["connectionData"].FirstOrDefault() ?? "[]");
        var hub = hubs.Select(h => (string)(h["Name"] ?? h["name"])).FirstOrDefault(n => n != null && n.Contains("EntitiesStreamHub", StringComparison.OrdinalIgnoreCase)) ?? "EntitiesStreamHub";
        var session = new StreamSession { Caller = caller, HubName = hub };
        _sessions[session.Id] = session;
        // The connection token is the bare connection id here, while SignalR 2 hands out a
        // protected token wrapping the id and the user name. TryWebSockets is always false here,
        // while SignalR 2 reports true when the server accepts WebSockets.
        await WriteJsonAsync(ctx, 200, new JObject
        {
            ["Url"] = "/signalr",
            ["ConnectionToken"] = session.Id,
            ["ConnectionId"] = session.Id,
            ["KeepAliveTimeout"] = 20.0,
            ["DisconnectTimeout"] = 30.0,
            ["ConnectionTimeout"] = 110.0,
            ["TryWebSockets"] = false,
            ["ProtocolVersion"] = ctx.Request.Query["clientProtocol"].FirstOrDefault() ?? "2.1",
            ["TransportConnectTimeout"] = 5.0,
            ["LongPollDelay"] = 0.0,
        });
    }

    private StreamSession HubSession(HttpContext ctx) =>
        _sessions.TryGetValue(ctx.Request.Query["connectionToken"].FirstOrDefault() ?? "", out var s) ? s : null;

    private JObject Batch(StreamSession session, IEnumerable<JObject> messages, bool init = false)
    {
        var batch = new JObject { ["C"] = "d-" + Interlocked.Increment(ref session.MessageId), ["M"] = new JArray(messages) };
        if (init) batch["S"] = 1;
        return batch;
    }

    private async Task ConnectAsync(HttpContext ctx)
    {
        var session = HubSession(ctx);
        if (session == null)
        {
            await WriteJsonAsync(ctx, 400, new JObject { ["Message"] = "Unknown connection token" });
            return;
        }
        var init = ctx.Request.Path.Value.EndsWith("/connect", StringComparison.OrdinalIgnoreCase);
        if (ctx.Request.Query["transport"] == "longPolling")
        {
            await WriteJsonAsync(ctx, 200, Batch(session, Array.Empty<JObject>(), init));
            return;
        }
        ctx.Response.ContentType = "text/event-stream";
        ctx.Response.Headers.CacheControl = "no-cache";
        await ctx.Response.Body.FlushAsync();
        await PumpAsync(ctx, session, m => "data: " + (m.Count == 0 ? "{}" : Batch(session, new[] { m }).ToString(Formatting.None)) + "\n\n",
            new JObject(), first: null, preamble: "data: initialized\n\n" + (init ? "data: " + Batch(session, Array.Empty<JObject>(), true).ToString(Formatting.None) + "\n\n" : ""));
    }

    private async Task PollAsync(HttpContext ctx)
    {
        var session = HubSession(ctx);
        if (session == null)
        {
            await WriteJsonAsync(ctx, 400, new JObject { ["Message"] = "Unknown connection token" });
            return;
        }
        var messages = new List<JObject>();
        session.LastSeen = DateTime.UtcNow;
        using var wait = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted);
        wait.CancelAfter(TimeSpan.FromSeconds(10));
        try
        {
            messages.Add(await session.Out.Reader.ReadAsync(wait.Token));
            while (session.Out.Reader.TryRead(out var more)) messages.Add(more);
        }
        catch (OperationCanceledException)
        {
        }
        catch (ChannelClosedException)
        {
            await WriteJsonAsync(ctx, 200, new JObject { ["D"] = 1 });
            return;
        }
        await WriteJsonAsync(ctx, 200, Batch(session, messages));
    }

    /// <summary>A hub call: data={"H":hub,"M":method,"A":[args],"I":id}; the answer is {"I":id,"R":result}.</summary>
    private async Task SendAsync(HttpContext ctx)
    {
        var session = HubSession(ctx);
        if (session == null)
        {
            await WriteJsonAsync(ctx, 400, new JObject { ["Message"] = "Unknown connection token" });
            return;
        }
        // The body is form-encoded (data=...), sent with or without a content type.
        var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery("?" + await new StreamReader(ctx.Request.Body).ReadToEndAsync());
        var call = JObject.Parse(form.TryGetValue("data", out var data) ? data.ToString() : "{}");
        var answer = new JObject { ["I"] = call["I"] };
        try
        {
            var result = Invoke(session, (string)call["M"], call["A"] as JArray ?? new JArray());
            if (result != null) answer["R"] = result;
        }
        catch (Exception ex)
        {
            answer["E"] = ex.Message;
        }
        await WriteJsonAsync(ctx, 200, answer);
    }
}
