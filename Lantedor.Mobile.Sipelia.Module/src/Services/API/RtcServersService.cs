/*
 * Supplies the ICE server list for WebRTC calls by combining an optional TURN server with STUN
 * servers fetched from the server or taken from a built-in default list. Construction starts one
 * initialization task that fetches STUN and TURN configuration concurrently and stores the results
 * in two fields. GetRtcServersAsync awaits that task before reading the fields, so callers always
 * see finished initialization.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal sealed class RtcServersService : IRtcServersService
{
    /// <summary>
    /// Used as the STUN list whenever the fetch returns a failure or throws.
    /// </summary>
    static readonly string[] defaultStunServers = 
    {
        "stun:turn.video.example:443",
        "stun:global.stun.twilio.com:3478?transport=udp", 
        "stun:stun.freeswitch.org:3478",
        "stun:stun.l.google.com:19302"
    };

    private Task _initializationTask;
    private IEnumerable<ApiStunServerAddress>? _apiStunServerAddresses;
    /// <summary>
    /// Starts as a failure, so the TURN server is left out if its fetch throws before a result is
    /// assigned.
    /// </summary>
    private Result<ApiTurnServer> _turnServerResult = Result<ApiTurnServer>.CreateFailure();
    private readonly IRtcServersApiService _stunServersApiService;
    private readonly ILogger _logger;

    public RtcServersService(IRtcServersApiService stunServersApiService, ILogger<RtcServersService> logger)
    {
        _stunServersApiService = stunServersApiService;
        _logger = logger;
        _initializationTask = InitAsync().OnException(exc => _logger?.LogError( exc, "An error occured when initializing RTC servers service."));
    }

    private Task InitAsync()
    {
        async Task GetTurnServersAsync()
        {
            try
            {
                _turnServerResult = await _stunServersApiService.GetTurnServerAsync();
                _logger?.LogInformation("Turn server configuration obtained from the server : {turnServerUrl}", _turnServerResult.IsSuccessful ? _turnServerResult.Value?.ServerUrl : null);
            }
            catch (Exception ex)
            {
                _logger?.LogError( ex, "An error occured when initializing turn servers service.");
            }
        }

        // Every path that does not return early falls through to the defaults. After this
        // completes, the STUN field is therefore set from either the server or the default list.
        async Task GetStunServersAsync()
        {
            try
            {
                var stunServersFetchResult = await _stunServersApiService.GetStunServersAsync();

                if (stunServersFetchResult.IsSuccessful)
                {
                    _apiStunServerAddresses = stunServersFetchResult.Value;
                    _logger?.LogInformation("Stun server configuration obtained from the server : {apiStunServerAddresses}", string.Join(';', _apiStunServerAddresses));
                    return;
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "An error occured when initializing stun servers service.");
            }

            _logger?.LogWarning("Getting stun servers wasn't successful, using default stun servers.");
            _apiStunServerAddresses = defaultStunServers.Select(server => new ApiStunServerAddress(server)).ToArray();
        }

        // The two fetches run concurrently. Each catches its own exceptions, so one failing does
        // not stop the other from setting its field.
        return Task.WhenAll(GetStunServersAsync(), GetTurnServersAsync());
    }

    public async Task<RtcIceServer[]> GetRtcServersAsync()
    {
        await _initializationTask;

        List<RtcIceServer> rtcServers = new();

        // The TURN server and its credentials go first in the list, followed by every STUN
        // address.
        if (_turnServerResult is not null && _turnServerResult.IsSuccessful)
        {
            ApiTurnServer apiTurnServer = _turnServerResult.Value!;
            RtcIceServer turnServer = new RtcIceServer(apiTurnServer.ServerUrl)
            {
                Username = apiTurnServer.Username,
                Credential = apiTurnServer.Credential
            };

            rtcServers.Add(turnServer);
        }

        rtcServers.AddRange(_apiStunServerAddresses!.Select(server => new RtcIceServer(server.Address)));
        return rtcServers.ToArray();
    }
}
