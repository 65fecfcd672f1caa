/*
 * Turns a raw REST response into a typed result or an ApiResultException. A non-200 status fails
 * at once with a generic ApiError. A 200 body is deserialized as the requested type, and a 200
 * body that does not fit that type is read again as an ApiError, which becomes the exception.
 */
using System.Text.Json;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Implementation;

internal sealed class ApiResponseService : IApiResponseService
{
    private readonly ILogger<ApiResponseService> _logger;

    public ApiResponseService(ILogger<ApiResponseService> logger)
    {
        _logger = logger.ThrowIfNull();
    }

    public T HandleApiResponse<T>(IRestResponse response) where T : class
    {
        // Only 200 counts as success; 201, 204 and every other status take this branch.
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
        {
            var apiError = new ApiError(response.StatusCode, $"An unexpected error occurred in the {nameof(ApiResponseService)}.");
            throw new ApiResultException(apiError);
        }

        try
        {
            return JsonSerializer.Deserialize<T>(response.Body)!;
        }
        catch
        {
            var failure = ParseFailure(response);
            throw new ApiResultException(failure);
        }
    }

    private ApiError ParseFailure(IRestResponse response)
    {
        try
        {
            return JsonSerializer.Deserialize<ApiError>(response.Body)!;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, message: "Unable to parse {response}.", response.Body);
            // If the body is not an ApiError either, the serializer exception escapes here after
            // logging, so the ApiResultException in HandleApiResponse is never built.
            throw;
        }
    }
}
