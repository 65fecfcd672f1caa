// Stands in for the Security Center server (a server that commands other machines can't be rebuilt here: a plain working stand-in).
// Serves the REST calls, the event channels and the plug-in role calls that the SDK client and the mobile client make.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>One request as the routes see it: verb, path without the leading '/', query, body and caller.</summary>
public sealed record Req(string Method, string Path, Dictionary<string, string> Query, string Body, Caller Caller, IHeaderDictionary Headers)
{
    public string Q(string name) => Query.TryGetValue(name, out var v) ? v : null;

    public JToken Json()
    {
        if (string.IsNullOrWhiteSpace(Body)) return new JObject();
        try { return JToken.Parse(Body); } catch (JsonReaderException) { return new JObject(); }
    }

    public JObject JsonObject() => Json() as JObject ?? new JObject();
}

/// <summary>One answer: status, body text and content type.</summary>
public sealed record Resp(int Status, string Body, string ContentType = "application/json")
{
    /// <summary>A binary answer (images, documents); written instead of <see cref="Body"/> when set.</summary>
    public byte[] Bytes { get; init; }

    public static Resp Binary(byte[] bytes, string contentType) => new(200, "", contentType) { Bytes = bytes };

    public static Resp Json(JToken body, int status = 200) => new(status, body?.ToString(Formatting.None) ?? "", "application/json");
    public static Resp Ok() => new(200, "", "application/json");
    public static Resp Error(int status, string message) => Json(new JObject { ["Message"] = message, ["StatusCode"] = status }, status);
    public static Resp NotFound(string what) => Error(404, $"{what} not found");
}

/// <summary>Routes by verb and path pattern ("v2/Entities/{id}"); matching ignores case.</summary>
public sealed class Router
{
    private readonly List<(string Method, Regex Pattern, Func<Req, Match, Resp> Handler)> _routes = new();

    public void Add(string method, string pattern, Func<Req, Match, Resp> handler)
    {
        var rx = "^" + Regex.Replace(Regex.Escape(pattern), @"\\\{(\w+)}", "(?<$1>[^/]+)") + "/?$";
        _routes.Add((method, new Regex(rx, RegexOptions.IgnoreCase | RegexOptions.Compiled), handler));
    }

    public Resp Dispatch(Req req)
    {
        foreach (var (method, pattern, handler) in _routes)
        {
            if (!string.Equals(method, req.Method, StringComparison.OrdinalIgnoreCase)) continue;
            var m = pattern.Match(req.Path);
            if (m.Success) return handler(req, m);
        }
        return Resp.Error(404, $"No route for {req.Method} {req.Path}");
    }

    /// <summary>Runs a path+query string (as found in a transaction) through the routes.</summary>
    public Resp Dispatch(string method, string pathAndQuery, string body, Caller caller, IHeaderDictionary headers)
    {
        var q = pathAndQuery.IndexOf('?');
        var path = (q < 0 ? pathAndQuery : pathAndQuery.Substring(0, q)).Trim('/');
        var query = q < 0 ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : ParseQuery(pathAndQuery.Substring(q));
        return Dispatch(new Req(method.ToUpperInvariant(), Uri.UnescapeDataString(path), query, body, caller, headers));
    }

    public static Dictionary<string, string> ParseQuery(string queryString)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var pair in QueryHelpers.ParseQuery(queryString))
        {
            result[pair.Key] = pair.Value.ToString();
        }
        return result;
    }
}

public static class Program
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>Builds the stand-in; the address comes from --urls / Urls / ASPNETCORE_URLS, the data from DataFile.</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        if (string.IsNullOrEmpty(builder.Configuration["Urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5099");

        var dataFile = builder.Configuration["DataFile"] ?? "data.json";
        if (!Path.IsPathRooted(dataFile)) dataFile = Path.Combine(AppContext.BaseDirectory, dataFile);
        var store = Store.Load(dataFile);
        var router = new Router();
        var streams = new Streams(store, router);
        // Plug-in routes first: their reports and calls are more specific than the general ones.
        RoutesPlugins.Map(router, store);
        RoutesSession.Map(router, store, streams);
        RoutesEntities.Map(router, store);

        builder.Services.AddSingleton(store);
        builder.Services.AddSingleton(streams);
        var app = builder.Build();

        streams.MapEndpoints(app);
        app.Map("/v2/ReverseProxy/{roleId}/{**rest}", async context => await PluginMissionControl.ReverseProxyAsync(context, store));
        OpenIdProvider.MapEndpoints(app, store);
        app.MapGet("/push/{token}", async (HttpContext context, string token) => await PluginSipelia.PushStreamAsync(context, store, token));
        app.Map("/{**path}", async context => await ServeAsync(context, store, router, streams));
        return app;
    }

    private static async Task ServeAsync(HttpContext context, Store store, Router router, Streams streams)
    {
        var request = context.Request;
        var method = request.Method;
        string body;
        using (var reader = new StreamReader(request.Body, Encoding.UTF8))
        {
            body = await reader.ReadToEndAsync();
        }

        var query = Router.ParseQuery(request.QueryString.Value ?? "");
        // A long GET arrives as a POST carrying the override header and {"query": "..."}.
        if (method == "POST" && string.Equals(request.Headers["X-HTTP-Method-Override"], "GET", StringComparison.OrdinalIgnoreCase))
        {
            method = "GET";
            var moved = (string)JObject.Parse(body)["query"];
            foreach (var pair in Router.ParseQuery("?" + moved)) query[pair.Key] = pair.Value;
            body = "";
        }

        var auth = Auth.Check(store, request.Headers.Authorization, request.Headers["NewAuthorization"], request.Headers["RestAppName"]);
        var isRoleCall = method == "POST" && (request.Path.Value ?? "").TrimEnd('/').EndsWith("Roles/executeapirequest", StringComparison.OrdinalIgnoreCase);
        var call = isRoleCall ? ParseObject(body) : null;
        if (auth.Caller == null && call?["Headers"]?["Authorization"] is JToken inner && ((string)inner)?.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) == true)
        {
            // A role call carries the caller's web token for the role itself; it stands when the outer header is missing.
            var bearer = Auth.Check(store, "Token " + ((string)inner).Substring(7).Trim(), null, request.Headers["RestAppName"]);
            if (bearer.Caller != null) auth = bearer;
        }
        var streamUrl = ((string)call?["Url"])?.Trim('/');
        Resp resp;
        if (auth.Caller == null)
        {
            resp = Resp.Json(auth.Body, auth.Status);
        }
        else if (call != null && string.Equals(streamUrl, "v2/sse", StringComparison.OrdinalIgnoreCase))
        {
            // A plug-in role's event stream stays open.
            await streams.PluginStreamAsync(context, RoutesPlugins.FindRole(store, call), auth.Caller.UserId, (string)call["Headers"]?["ClientId"], sse: false);
            return;
        }
        else if (call != null && string.Equals(streamUrl, "SSE", StringComparison.OrdinalIgnoreCase))
        {
            // The intercom role's server-sent events ("event: CallSignaling").
            await streams.PluginStreamAsync(context, RoutesPlugins.FindRole(store, call), auth.Caller.UserId, (string)call["Headers"]?["ClientId"], sse: true);
            return;
        }
        else
        {
            var path = Uri.UnescapeDataString((request.Path.Value ?? "").Trim('/'));
            resp = router.Dispatch(new Req(method, path, query, body, auth.Caller, request.Headers));
        }

        context.Response.StatusCode = resp.Status;
        context.Response.ContentType = resp.ContentType;
        if (resp.Bytes != null) await context.Response.Body.WriteAsync(resp.Bytes);
        else await context.Response.WriteAsync(resp.Body ?? "");
    }

    private static JObject ParseObject(string body)
    {
        try { return string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body); }
        catch (JsonReaderException) { return new JObject(); }
    }
}
