// Stands in for the Security Center server: reads the Authorization header and decides the logon result.
using System.Text;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>The signed-in user of one request.</summary>
public sealed record Caller(JObject User, string Token, string AppName)
{
    public Guid UserId => (Guid)User["Id"];
    public string UserName => (string)User["Name"];
}

/// <summary>Outcome of checking a request's credentials: a caller, or a refusal to send back.</summary>
public sealed record AuthResult(Caller Caller, int Status, JObject Body);

/// <summary>
/// "Basic base64(user:password)" (UTF-8, split at the first ':'), or "Token value" for a web
/// token from v2/Tokens/webtoken. Refusals carry the LogonResult the client reads from the body.
/// </summary>
public static class Auth
{
    public static (string User, string Password)? ParseBasic(string header)
    {
        if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
        try
        {
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            var colon = text.IndexOf(':');
            return colon < 0 ? (text, "") : (text.Substring(0, colon), text.Substring(colon + 1));
        }
        catch (FormatException)
        {
            return null;
        }
    }

    public static AuthResult Check(Store store, string header, string newAuthorization, string appName)
    {
        lock (store.Lock)
        {
            if (header != null && header.StartsWith("Token ", StringComparison.OrdinalIgnoreCase))
            {
                var value = header.Substring(6).Trim();
                // A token signed before a restart is known again.
                if ((store.Tokens.TryGetValue(value, out var token) || (token = RoutesSession.ReadSigned(value)) != null)
                    && token.ValidUntil > DateTime.UtcNow && store.Find(token.UserId) is JObject tokenUser)
                {
                    store.Tokens[value] = token;
                    return new AuthResult(new Caller(tokenUser, value, appName), 200, null);
                }
                return Refuse(401, "InvalidCredentials");
            }

            var basic = ParseBasic(header);
            if (basic == null) return Refuse(401, "InvalidCredentials");
            var user = store.FindUser(basic.Value.User);
            if (user == null || (string)user["Password"] != basic.Value.Password) return Refuse(401, "InvalidCredentials");
            if ((bool?)user["Disabled"] == true) return Refuse(401, "UserAccountDisabledOrLocked");
            if ((bool?)user["PasswordExpired"] == true)
            {
                // An expired password is changed on the call that carries the new one.
                var renewed = ParseBasic(newAuthorization);
                if (renewed == null || !string.Equals(renewed.Value.User, basic.Value.User, StringComparison.OrdinalIgnoreCase)
                    || renewed.Value.Password == basic.Value.Password || !MeetsRules(store, renewed.Value.Password))
                {
                    var refusal = Refuse(401, "PasswordExpired");
                    refusal.Body["PasswordConstraints"] = Constraints(store);
                    return refusal;
                }
                user["Password"] = renewed.Value.Password;
                user["PasswordExpired"] = false;
            }
            var logonPrivilege = (string)store.Server["LogonPrivilege"];
            if (logonPrivilege != null && !store.PrivilegesOf(user).Contains(Guid.Parse(logonPrivilege)))
            {
                return Refuse(403, "InsufficientPrivileges");
            }
            return new AuthResult(new Caller(user, null, appName), 200, null);
        }
    }

    public static JObject Constraints(Store store)
    {
        var config = store.SystemConfiguration ?? new JObject();
        return new JObject
        {
            ["MinCharacters"] = (int?)config["PasswordMinCharacter"] ?? 0,
            ["MinUpperCharacters"] = (int?)config["PasswordMinUpperCharacter"] ?? 0,
            ["MinLowerCharacters"] = (int?)config["PasswordMinLowerCharacter"] ?? 0,
            ["MinNumericalCharacters"] = (int?)config["PasswordMinNumericalCharacter"] ?? 0,
            ["MinSpecialCharacters"] = (int?)config["PasswordMinSpecialCharacter"] ?? 0,
        };
    }

    /// <summary>Checks a new password against the system configuration's password rules.</summary>
    public static bool MeetsRules(Store store, string password)
    {
        var c = Constraints(store);
        return password.Length >= (int)c["MinCharacters"]
            && password.Count(char.IsUpper) >= (int)c["MinUpperCharacters"]
            && password.Count(char.IsLower) >= (int)c["MinLowerCharacters"]
            && password.Count(char.IsDigit) >= (int)c["MinNumericalCharacters"]
            && password.Count(ch => !char.IsLetterOrDigit(ch)) >= (int)c["MinSpecialCharacters"];
    }

    private static AuthResult Refuse(int status, string logonResult) =>
        new(null, status, new JObject { ["LogonResult"] = logonResult });
}
