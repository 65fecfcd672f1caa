// Stands in for an OpenID Connect identity provider a Security Center directory signs its users in through (an identity service can't be rebuilt here: a plain working stand-in, the server itself as the provider).
// Serves the directory's v2/DirectoryAuth calls, the provider's configuration and its authorization and token endpoints.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// The providers are data.json's "IdentityProviders" ({Id, DisplayName}); each one's authority is
/// this server. The authorization endpoint signs in one of the store's users by user name and
/// password (a plain form, or "username" and "password" in the query) and sends the browser back
/// to the redirect URI with a code and the state; the token endpoint takes that code once, with
/// the verifier of its challenge, and answers a web token of that user, which the logon takes.
/// </summary>
public static class OpenIdProvider
{
    private sealed record Grant(string ClientId, string RedirectUri, string Challenge, Guid UserId, DateTime ValidUntil);

    public static void MapEndpoints(WebApplication app, Store store)
    {
        var grants = new Dictionary<string, Grant>();
        app.MapGet("/v2/DirectoryAuth/discovery", () => Json(new JArray(Providers(store).Select(p => new JObject { ["Id"] = p["Id"], ["DisplayName"] = p["DisplayName"] }))));
        app.MapGet("/v2/DirectoryAuth", (HttpContext context) =>
        {
            var provider = Provider(store, context.Request.Query["Provider"]);
            return provider == null
                ? Json(new JObject { ["Message"] = $"No provider {context.Request.Query["Provider"]}" }, 404)
                : Json(new JObject { ["Id"] = provider["Id"], ["DisplayName"] = provider["DisplayName"], ["Authority"] = Authority(context) });
        });
        app.MapGet("/.well-known/openid-configuration", (HttpContext context) => Json(new JObject
        {
            ["issuer"] = Authority(context),
            ["authorization_endpoint"] = Authority(context) + "/oidc/authorize",
            ["token_endpoint"] = Authority(context) + "/oidc/token",
            ["response_types_supported"] = new JArray("code"),
            ["grant_types_supported"] = new JArray("authorization_code"),
            ["code_challenge_methods_supported"] = new JArray("S256"),
            ["scopes_supported"] = new JArray("openid"),
            ["subject_types_supported"] = new JArray("public"),
        }));
        app.MapMethods("/oidc/authorize", ["GET", "POST"], async (HttpContext context) =>
        {
            var values = context.Request.HasFormContentType ? (await context.Request.ReadFormAsync()).ToDictionary(v => v.Key, v => v.Value.ToString()) : context.Request.Query.ToDictionary(v => v.Key, v => v.Value.ToString());
            string Value(string name) => values.TryGetValue(name, out var value) ? value : null;
            if (Provider(store, Value("client_id")) == null || Value("response_type") != "code" || string.IsNullOrEmpty(Value("redirect_uri"))
                || Value("code_challenge_method") != "S256" || string.IsNullOrEmpty(Value("code_challenge")))
            {
                return Page(400, "This sign-in request is not one the provider takes (client, response type, redirect address or code challenge).", null);
            }
            if (Value("username") == null)
            {
                return Page(200, null, values);
            }
            Guid userId;
            lock (store.Lock)
            {
                var user = store.FindUser(Value("username"));
                if (user == null || (string)user["Password"] != Value("password") || (bool?)user["Disabled"] == true)
                {
                    return Page(401, "Sign-in refused: the user name or password is incorrect.", values);
                }
                userId = (Guid)user["Id"];
                var code = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(24));
                grants[code] = new Grant(Value("client_id"), Value("redirect_uri"), Value("code_challenge"), userId, DateTime.UtcNow.AddMinutes(5));
                var back = Value("redirect_uri") + (Value("redirect_uri").Contains('?') ? "&" : "?") + "code=" + Uri.EscapeDataString(code)
                           + (Value("state") == null ? "" : "&state=" + Uri.EscapeDataString(Value("state")));
                return Results.Redirect(back);
            }
        });
        app.MapPost("/oidc/token", async (HttpContext context) =>
        {
            var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
            string Value(string name) => form?[name].ToString();
            lock (store.Lock)
            {
                // A code is taken once, by the client and for the redirect it was given to, with the verifier of its challenge.
                if (Value("grant_type") != "authorization_code" || Value("code") is not { Length: > 0 } code || !grants.Remove(code, out var grant)
                    || grant.ValidUntil < DateTime.UtcNow || grant.ClientId != Value("client_id") || grant.RedirectUri != Value("redirect_uri")
                    || WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(Value("code_verifier") ?? ""))) != grant.Challenge)
                {
                    return Json(new JObject { ["error"] = "invalid_grant" }, 400);
                }
                var token = RoutesSession.Signed(grant.UserId, DateTime.UtcNow.AddHours(1), null, null, null);
                store.Tokens[token.Token] = token;
                return Json(new JObject { ["access_token"] = token.Token, ["token_type"] = "Bearer", ["expires_in"] = 3600 });
            }
        });
    }

    private static IEnumerable<JObject> Providers(Store store)
    {
        lock (store.Lock) return store.IdentityProviders.OfType<JObject>().ToList();
    }

    private static JObject Provider(Store store, string id) =>
        Providers(store).FirstOrDefault(p => string.Equals((string)p["Id"], id, StringComparison.OrdinalIgnoreCase));

    /// <summary>This server's own address, as the request reached it.</summary>
    private static string Authority(HttpContext context) => $"{context.Request.Scheme}://{context.Request.Host}{context.Request.PathBase}";

    private static IResult Json(JToken body, int status = 200) => Results.Content(body.ToString(Newtonsoft.Json.Formatting.None), "application/json", null, status);

    /// <summary>The sign-in form, carrying the request's values, under a message.</summary>
    private static IResult Page(int status, string message, Dictionary<string, string> values)
    {
        var html = new StringBuilder("<html><head><title>Sign in</title></head><body><h1>Sign in</h1>");
        if (message != null) html.Append("<p>").Append(WebUtility.HtmlEncode(message)).Append("</p>");
        if (values != null)
        {
            html.Append("<form method=\"post\" action=\"/oidc/authorize\">");
            foreach (var (name, value) in values.Where(v => v.Key is not ("username" or "password")))
            {
                html.Append($"<input type=\"hidden\" name=\"{WebUtility.HtmlEncode(name)}\" value=\"{WebUtility.HtmlEncode(value)}\"/>");
            }
            html.Append("<label>User name <input name=\"username\"/></label> <label>Password <input type=\"password\" name=\"password\"/></label> <button type=\"submit\">Sign in</button></form>");
        }
        return Results.Content(html.Append("</body></html>").ToString(), "text/html", Encoding.UTF8, status);
    }
}
