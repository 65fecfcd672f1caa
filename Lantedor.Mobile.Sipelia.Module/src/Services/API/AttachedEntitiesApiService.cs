/*
 * Fetches the list of attached entities from a REST endpoint and returns them as sanitized domain
 * devices. The response body is deserialized as a sequence of API device models and passed to the
 * device sanitizer. A non-OK status or a missing body is logged as a warning. An exception is
 * logged as an error. Both cases return a failed Result instead of throwing.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using System.Net;
using API = Lantedor.Mobile.Sipelia.Data.API;


namespace Lantedor.Mobile.Sipelia.Services.API;
internal sealed class AttachedEntitiesApiService : IAttachedEntitiesApiService
{
    private const string ATTACHED_ENTITIES_ENDPOINT = "AttachedEntities";
    private readonly IRestQueryService _restQueryService;
    private readonly ILogger _logger;
    private readonly ISerializationService _serializationService;
    private readonly IDeviceSanitizer _deviceSanitizer;

    public AttachedEntitiesApiService(
        ISipeliaRestQueryServiceFactory restQueryService,
        ILogger logger,
        ISerializationService serializationService,
        IDeviceSanitizer deviceSanitizer
        )
    {
        // The injected factory is used only here, to create the single query service that every
        // request reuses.
        _restQueryService = restQueryService.Create();
        _logger = logger;
        _serializationService = serializationService;
        _deviceSanitizer = deviceSanitizer;
    }

    public async Task<Result<IEnumerable<Device>>> GetAttachedEntitiesAsync()
    {
        // The interpolation yields the constant unchanged. The same string is reused in the
        // warning message below.
        var requestUrl = $"{ATTACHED_ENTITIES_ENDPOINT}";

        try
        {
            var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Get, requestUrl);

            // Both conditions are required, so a 200 response with a null body is treated as a
            // failure.
            if (response.StatusCode == HttpStatusCode.OK && response.Body != null)
            {
                var apiDevices = _serializationService.DeserializeObject<IEnumerable<Data.API.ApiDevice>>(response.Body);

                var devices = _deviceSanitizer.Sanitize(apiDevices);

                return Result<IEnumerable<Device>>.CreateSuccess(devices);
            }

            // Logged for any non-OK status or null body, after which execution falls through to
            // the failure result.
            _logger.LogWarning($"Request to < {requestUrl} >, for attached entities, did not succeeded.");
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Error has occured when requesting related entities");
        }

        // Reached after the warning above or after a caught exception.
        return Result<IEnumerable<Device>>.CreateFailure();
    }
}
