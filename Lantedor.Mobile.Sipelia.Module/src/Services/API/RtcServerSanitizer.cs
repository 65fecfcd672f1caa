/*
 * Normalizes STUN and TURN server addresses so each begins with its scheme prefix, and logs a
 * warning whenever an address is rewritten.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal sealed class RtcServerSanitizer : IRtcServerSanitizer
{
    public const string StunPrefix = "stun:";
    public const string TurnPrefix = "turn:";

    private readonly ILogger _logger;

    public RtcServerSanitizer(ILogger<RtcServerSanitizer> logger)
    {
        _logger = logger;
    }

    public IEnumerable<ApiStunServerAddress> SanitizeStun(IEnumerable<ApiStunServerAddress> stunServers)
        => stunServers.Select(server => new ApiStunServerAddress(SanitizeUrl(server.Address, StunPrefix)));


    public ApiTurnServer SanitizeTurn(ApiTurnServer turnServer)
        => turnServer with { ServerUrl = SanitizeUrl(turnServer.ServerUrl, TurnPrefix) };

    /// <summary>
    /// Null or empty input, and input already starting with the expected prefix, are returned
    /// unchanged. Otherwise a leading stun: in any case is stripped and the expected prefix is
    /// prepended. For TURN, stun:host:3478 becomes turn:host:3478, and for STUN, host:3478 becomes
    /// stun:host:3478.
    /// </summary>
    private string? SanitizeUrl(string url, string expectedPrefix)
    {
        if (string.IsNullOrEmpty(url))
            return url;

        if (url.StartsWith(expectedPrefix))
            return url;

        string initialAddress = url;
        // Remove Stun Prefix as the user may copy and paste the prefix from somewhere else.
        if (url.StartsWith(StunPrefix, StringComparison.InvariantCultureIgnoreCase))
        {
            // Both prefixes are five characters long, so cutting expectedPrefix.Length removes
            // exactly the stun: matched above.
            url = url.Substring(expectedPrefix.Length);
        }

        var modifiedAddress = expectedPrefix + url;
        _logger.LogWarning("{InitialAddress} address will be replaced by {ModifiedAddress} ", initialAddress, modifiedAddress);

        return modifiedAddress;
    }
}
