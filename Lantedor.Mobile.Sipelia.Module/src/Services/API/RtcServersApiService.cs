/*
 * Fetches STUN and TURN server configuration over REST, deserializes the JSON body and passes it
 * through the RTC server sanitizer before wrapping it in a Result. Both fetch methods handle a
 * non-OK status, a null body and any thrown exception the same way. The error is logged and a
 * failure Result is returned, so no exception reaches the caller. One REST query service is
 * created in the constructor and shared by both calls.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Microsoft.Extensions.Logging;
using System.Net;
using Lantedor.Workspace.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal sealed class RtcServersApiService : IRtcServersApiService
{
    private const string STUN_SERVER_ENDPOINT = "Servers/stun";
    private const string TURN_SERVER_ENDPOINT = "Servers/turn";

    private readonly IRestQueryService _restQueryService;
    private readonly IRtcServerSanitizer _rtcServerSanitizer;
    private readonly ISerializationService _serializationService;
    private readonly ILogger _logger;

    public RtcServersApiService(ISipeliaRestQueryServiceFactory queryFactory,
        ISerializationService serializationService,
        IRtcServerSanitizer stunServerSanitizer,
        ILogger<RtcServersApiService> logger)
    {
        _serializationService = serializationService;
        // The query service is created once here and reused for every request this instance makes.
        _restQueryService = queryFactory.Create();
        _rtcServerSanitizer = stunServerSanitizer;
        _logger = logger;
    }

    public async Task<Result<IEnumerable<ApiStunServerAddress>>> GetStunServersAsync()
    {
        try
        {
            IRestResponse response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Get, STUN_SERVER_ENDPOINT);                                

            // Only a 200 response with a body is deserialized. Anything else goes to the throw
            // below, so the shared catch logs it and the method returns a failure.
            if (response.StatusCode == HttpStatusCode.OK && response.Body != null)
            {
                var apiStunServerAddresses = _serializationService.DeserializeObject<IEnumerable<ApiStunServerAddress>>(response.Body, SerializationFormat.Json);

                // If deserialization yields null, the Select inside SanitizeStun throws, and the
                // catch turns that into a failure.
                IEnumerable<ApiStunServerAddress> sanitizedStunServerAddresses = _rtcServerSanitizer.SanitizeStun(apiStunServerAddresses);

                return Result<IEnumerable<ApiStunServerAddress>>.CreateSuccess(sanitizedStunServerAddresses);
            }
            else
            {
                throw new Exception($"Error has occured when requesting stun servers: {STUN_SERVER_ENDPOINT}. Status code : {response.StatusCode}");
            }
        }
        catch (Exception exception)
        {
            _logger.LogError( exception, "Error has occured when requesting stun servers");
        }

        return Result<IEnumerable<ApiStunServerAddress>>.CreateFailure();
    }

    public async Task<Result<ApiTurnServer>> GetTurnServerAsync()
    {
        try
        {
            IRestResponse response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Get, TURN_SERVER_ENDPOINT);

            if (response.StatusCode == HttpStatusCode.OK
                && response.Body != null)
            {

                var apiTurnServer = _serializationService.DeserializeObject<ApiTurnServer>(response.Body, SerializationFormat.Json);

                ApiTurnServer sanitizedTurnServerAddresses = _rtcServerSanitizer.SanitizeTurn(apiTurnServer);

                // A TURN server without a URL is reported as a failure, which RtcServersService
                // reads as no TURN server being configured.
                if(sanitizedTurnServerAddresses.ServerUrl == null)
                {
                    _logger.LogInformation("There are no turn servers configured.");
                    return Result<ApiTurnServer>.CreateFailure();
                }

                return Result<ApiTurnServer>.CreateSuccess(sanitizedTurnServerAddresses);
            }
            else
            {
                throw new Exception($"Error has occured when requesting turn servers: {TURN_SERVER_ENDPOINT}");
            }
        }
        catch (Exception exception)
        {
            _logger.LogError( exception, "Error has occured when requesting turn servers");
        }
        return Result<ApiTurnServer>.CreateFailure();
    }
}
