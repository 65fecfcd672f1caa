/*
 * Sends changes to a single read to the REST endpoint at v2/read/{id}. A POST carries the
 * serialized read info to update it, a PUT carries the serialized enforced entities to enforce it,
 * and a DELETE with no body removes it. Each method builds the relative path, runs the request
 * through the query service created in the constructor, and either passes the response to the
 * response service or reduces it to a bool. Failures are logged with the read identifiers and
 * rethrown, so callers still receive the exception.
 */
namespace Lantedor.Mobile.AlprImageManager.Services.API;

using System.Net;
using System.Text.Json;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

/// <summary>
/// Provide supporting methods for the read API.
/// </summary>
internal sealed class ReadApiService : IReadApiService
{
    private readonly ILogger _logger;
    private readonly IApiResponseService _responseService;
    private readonly IRestQueryService _restQueryService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReadApiService"/> class.
    /// </summary>
    /// <param name="logger">A <see cref="ILogger{CategoryName}"/> class instance.</param>
    /// <param name="responseService">A <see cref="IApiResponseService"/> class instance.</param>
    /// <param name="scQueryServiceFactory">A <see cref="IScQueryServiceFactory"/> class instance.</param>
    public ReadApiService(ILogger<ReadApiService> logger, IApiResponseService responseService, IScQueryServiceFactory scQueryServiceFactory)
    {
        this._logger = logger.ThrowIfNull();
        this._responseService = responseService.ThrowIfNull();
        // The query service is created once here, and every request this instance makes shares it.
        this._restQueryService = scQueryServiceFactory.ThrowIfNull().Create();
    }

    /// <inheritdoc/>
    public async Task<ParkingInfo?> UpdateReadAsync(ReadInfo readInfo)
    {
        try
        {
            string relativePath = $"v2/read/{readInfo.ReadId}";

            string content = JsonSerializer.Serialize(readInfo);

            IRestResponse? response = await this._restQueryService
                .BuildAndExecuteRequest(HttpVerbs.Post, relativePath, content)
                .ConfigureAwait(false);

            // Parsing the response, including non-success status codes, is left to the response
            // service. Whatever it returns goes back to the caller, and anything it throws is
            // logged by the catch below.
            return this._responseService.HandleApiResponse<ParkingInfo>(response);
        }
        catch (Exception ex)
        {
            this._logger.LogError(ex, "An error occured while updating the Read with the ID: {readId} and the plate: {plateNumber} in ReadApiService", readInfo.ReadId, readInfo.PlateNumber);
            // A bare throw keeps the original stack trace after logging.
            throw;
        }
    }

    /// <inheritdoc/>
    public async Task<bool> EnforceReadAsync(string readId, IList<EnforcedEntity> enforcedEntities)
    {
        try
        {
            string relativePath = $"v2/read/{readId}";
            string content = JsonSerializer.Serialize(enforcedEntities);

            IRestResponse? response = await this._restQueryService
                .BuildAndExecuteRequest(HttpVerbs.Put, relativePath, content)
                .ConfigureAwait(false);

            // Success needs a 200 status and an empty or whitespace body. A null response gives
            // false, because null?.StatusCode is not OK, and the short-circuit means response.Body
            // is then never read. For example, a 200 with the body "{}" returns false.
            return (response?.StatusCode == HttpStatusCode.OK) && string.IsNullOrWhiteSpace(response.Body);
        }
        catch (Exception ex)
        {
            this._logger.LogError(ex, "An error occured while enforcing the Read with the ID: {readId} in ReadApiService", readId);
            throw;
        }
    }

    /// <inheritdoc/>
    public async Task<bool> DeleteReadAsync(string readId)
    {
        try
        {
            string relativePath = $"v2/read/{readId}";

            IRestResponse? response = await this._restQueryService
                .BuildAndExecuteRequest(HttpVerbs.Delete, relativePath, null)
                .ConfigureAwait(false);

            // Same rule as enforcing: only a 200 with a blank body counts as deleted, and a null
            // response returns false.
            return response?.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrWhiteSpace(response.Body);
        }
        catch (Exception ex)
        {
            this._logger.LogError(ex, "An error occured while deleting the Read with the ID: {readId} in ReadApiService", readId);
            throw;
        }
    }
}
