/*
 * Holds an access token together with the time it stops being valid.
 */
using System;
using Lantedor.Mobile.Interfaces.Extensions;

namespace Lantedor.Mobile.Interfaces.Data;

public sealed record TokenInfo(string Token, DateTime TokenValidUntil)
{
    /// <summary>
    /// The token is valid only strictly before TokenValidUntil, compared with UtcNow, so the expiry
    /// is expected in UTC.
    /// </summary>
    public bool IsTokenValid => DateTime.UtcNow < TokenValidUntil;

    public override string ToString()
    {
        // Masks the token through the string extension, so the full value never appears in the
        // text.
        return $"{nameof(Token)}: {Token.Obfuscate()}, {nameof(TokenValidUntil)}: {TokenValidUntil}";
    }
}
