/*
 * Sends requests to the Mission Control REST API through the client's role manager and reverse
 * proxy, and turns failures into log entries and localized toasts. Service classes call
 * SendRequestAsync for single requests and FetchAllAsync to follow offset paging until the
 * server's total count is reached. Failed statuses go through HandleInvalidResponse, which logs,
 * picks a message by status code and shows it unless silent, while a license status on a GET
 * throws MCLicenseExceededException instead. Multipart uploads and reverse proxy downloads choose
 * between an HttpClient path and an HttpWebRequest path by feature flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Client.Extensions;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Exceptions;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Resources;
using Lantedor.Resources.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Queries;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Services.Api;

using Resources = Lantedor.Resources.Resources.Resources;

internal sealed class MissionControlQueryService(
    IWorkspaceSecurityCenterClient scClient,
    IToastMessageService toastMessageService,
    IFeatureFlagService featureFlagService,
    ILogger logger) : IMissionControlQueryService
{
    /// <summary>
    /// The page size for list queries and the step FetchAllAsync adds to the offset, so callers put
    /// the same value in their limit parameter.
    /// </summary>
    public const int Limit = 99;
    
    /// <summary>
    /// A non-standard status handled as its own case in HandleInvalidResponse and matched as text
    /// inside internal error bodies.
    /// </summary>
    private const int LicenseExceededStatusCode = 460;
    /// <summary>
    /// Filled by the first GetReverseProxyEndpointAsync call and never recomputed afterwards.
    /// </summary>
    private string _proxyEndpoint = null;

    /// <summary>
    /// Builds a new Guid on every access; it selects the role both for API requests and for the
    /// role lookup.
    /// </summary>
    private static Guid MissionControlRoleType => new("{9E58371C-45CD-4557-ABDE-3A4FB9BC217C}");

    public async Task<IList<T>> FetchAllAsync<T>(string url)
    {
        var allElements = new List<T>();
        var currentOffset = 0;
        // totalResultCount will be overridden by the web response result
        int totalResultCount;
        // With a total count of 250, requests go out at offsets 0, 99 and 198, and the next offset
        // of 297 ends the loop. A null response stops the loop and returns what was gathered so
        // far.
        do
        {
            // The url must already contain a query string, because RequestOffset appends with an
            // ampersand.
            var response = await SendRequestAsync("GET", RequestOffset(url, currentOffset));
            
            if (response == null)
            {
                break;
            }
            (var typeResult, totalResultCount) = DeserializeListResult<T>(response.Body);
            allElements.AddRange(typeResult);
            currentOffset += Limit;
        }
        while (currentOffset < totalResultCount);

        return [.. allElements];
    }

    public async Task<IRestResponse> SendRequestAsync(string method, string url, string content = null, bool isSilent = false)
    {
        // Without a role manager or token, nothing is sent and no toast is shown; the caller only
        // gets null.
        if (scClient.RoleManager is null || string.IsNullOrEmpty(scClient.AuthorizationToken))
        {
            logger.LogError("Role not ready. Unable to send request {url}", url);
            return null;
        }
        
        var request = new RoleManager.ExecuteRequest()
        {
            RoleType = MissionControlRoleType,
            Url = url,
            Method = method
        };
        if (content != null) request.Content = content;

        request.Headers.Add("Authorization", "Bearer " + scClient.AuthorizationToken);

        var response = await scClient.RoleManager.ExecuteApiRequestAsync(request);
        // Failure handling can throw for a license status on GET; otherwise the caller gets null.
        if (!response.IsSuccessStatusCode())
        {
            HandleInvalidResponse(method, url, response, isSilent);
            return null;
        }

        return response;
    }

    public async Task<bool> SendMultipartFormDataAsync(MultipartFormDataContent content, string url, string method, string boundary)
    {
        var contentType = "multipart/form-data;boundary=" + boundary;

        // UseNewClient selects the HttpClient path, and the code below it is the HttpWebRequest
        // path.
        if (featureFlagService.IsFlagEnabled(FeatureFlags.UseNewClient))
        {
            var httpRequest = await scClient.Rest.BuildHttpRequestAsync(url, method, null, contentType: contentType);
            httpRequest.Content = content;

            // No timeout limits the upload on either path; the legacy path sets -1 for the same
            // effect.
            using var httpResponse = await scClient.Rest.SendHttpRequestAsync(httpRequest, timeout: Timeout.InfiniteTimeSpan);
            if (httpResponse.IsSuccessStatusCode)
            {
                return true;
            }
            await HandleInvalidHttpResponse(method, url, httpResponse);
            return false;
        }

        var request = await scClient.Rest.BuildRequestAsync(url, method, null);
        // The legacy builder can return null, which is reported as failure without logging or
        // toast.
        if (request == null)
        {
            return false;
        }

        request.ContentType = contentType;
        request.Timeout = -1;
        var bodyStream = await request.GetRequestStreamAsync().ConfigureAwait(false);
        // The body stream is closed before GetResponseAsync, because HttpWebRequest needs a
        // finished request body before the response is read.
        await using (bodyStream)
        {
            var contentStream = await content.ReadAsStreamAsync();
            await contentStream.CopyToAsync(bodyStream).ConfigureAwait(false);
        }

        using var webResponse = (HttpWebResponse) await request.GetResponseAsync();
        if (webResponse.IsSuccess())
        {
            return true;
        }

        HandleInvalidResponse(method, url, new RestResponse(webResponse));
        return false;
    }

    public async Task<Result<byte[]>> SendReverseProxyRequestAsync(string method, string url, CancellationToken cancelToken, bool readBytes = false, bool isSilent = false)
    {
        var endpoint = await GetReverseProxyEndpointAsync();
        // The relative url is prefixed with the cached proxy endpoint, but error logs and messages
        // still use the relative url.
        var reverseProxyUrl = endpoint + "/" + url;

        if (featureFlagService.IsFlagEnabled(FeatureFlags.UseNewHttpClient))
        {
            // Under UseNewHttpClient, a different flag from the multipart upload, any exception
            // becomes a failed Result, whereas the legacy path below lets exceptions propagate.
            try
            {
                var httpRequest = await scClient.Rest.BuildHttpRequestAsync(reverseProxyUrl, method, null);
                using var httpResponse = await scClient.Rest.SendHttpRequestAsync(httpRequest, timeout: Timeout.InfiniteTimeSpan, cancelToken: cancelToken);
                if (!httpResponse.IsSuccessStatusCode)
                {
                    await HandleInvalidHttpResponse(method, url, httpResponse, isSilent);
                    return Result<byte[]>.CreateFailure(new HttpRequestException($"request failed with status code {httpResponse.StatusCode}: {httpResponse.ReasonPhrase}"));
                }

                async Task<byte[]> ReadAllBytesAsync(CancellationToken cancellationToken)
                {
                    return await httpResponse.Content.ReadAsByteArrayAsync(cancellationToken);
                }

                // Awaited inside the using scope so the response is still alive while its content
                // is read; readBytes has no effect on this path.
                return await CreateByteArrayResult(ReadAllBytesAsync, cancelToken);
            }
            catch (Exception e)
            {
                return Result<byte[]>.CreateFailure(e);
            }
        }

        var request = await scClient.Rest.BuildRequestAsync(reverseProxyUrl, method, null);
        using var response = (HttpWebResponse) await request.GetResponseAsync();
        if (!response.IsSuccess())
        {
            HandleInvalidResponse(method, url, new RestResponse(response), isSilent);
            return Result<byte[]>.CreateFailure(new HttpRequestException($"Request {url} failed with status code {response.StatusCode}: {response.StatusDescription}"));
        }

        using var stream = response.GetResponseStream();
        // On the legacy path, a false readBytes returns the result of GetBuffer on the stream,
        // while true reads through CreateByteArrayResult with cancellation handling.
        if (!readBytes)
        {
            return Result<byte[]>.CreateSuccess(stream.GetBuffer());
        }

        using var reader = new BinaryReader(stream);
        return await CreateByteArrayResult(reader.ReadAllBytesAsync, cancelToken);
    }

    public T DeserializeObject<T>(string content)
    {
        // Only JsonException is caught; it is logged and default is returned, which is null for
        // reference types, while other exceptions reach the caller.
        try
        {
            return JsonConvert.DeserializeObject<T>(content);
        }
        catch (JsonException jsonException)
        {
            logger.LogError(jsonException, "Unable to deserialize object type {Type}.", typeof(T));
        }

        return default;
    }

    public async Task<string> GetReverseProxyEndpointAsync()
    {
        if (_proxyEndpoint == null)
        {
            // If no Mission Control role exists, the endpoint is built with Guid.Empty and kept.
            var roleId = await GetRoleIdAsync();
            _proxyEndpoint = $"/v2/ReverseProxy/{roleId}";
        }

        return _proxyEndpoint;
    }

    private (IList<T> Results, int ResultsCount) DeserializeListResult<T>(string content)
    {
        // A null body or a failed parse reports a total of zero, which ends FetchAllAsync's loop.
        if (content == null)
        {
            return (Array.Empty<T>(), 0);
        }

        var results = DeserializeObject<ListResult<T>>(content);
        return (results?.Results ?? Array.Empty<T>(), results?.TotalResultsCount ?? 0);
    }

    private string RequestOffset(string request, int offset) => $"{request}&offset={offset}";

    private async Task<Result<byte[]>> CreateByteArrayResult(Func<CancellationToken, Task<byte[]>> readAllBytesAsync, CancellationToken cancelToken)
    {
        try
        {
            var bytes = await readAllBytesAsync(cancelToken);
            // Cancellation takes precedence: if the token was cancelled, the result is Cancelled
            // even when the bytes were read or the read failed for another reason.
            if (cancelToken.IsCancellationRequested)
            {
                return Result<byte[]>.CreateCancelled();
            }
            return Result<byte[]>.CreateSuccess(bytes);
        }
        catch (Exception ex)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return Result<byte[]>.CreateCancelled();
            }

            return Result<byte[]>.CreateFailure(ex);
        }
    }

    private async Task HandleInvalidHttpResponse(string method, string url, HttpResponseMessage response, bool silent = false)
    {
        // Parses the HttpResponseMessage into a RestResponse, so both client paths share one error
        // handler.
        var restResponse = new RestResponse();
        await restResponse.ParseAsync(response, true);
        HandleInvalidResponse(method, url, restResponse, silent);
    }

    private void HandleInvalidResponse(string method, string url, IRestResponse response, bool silent = false)
    {
        // Every failure is logged, including NoContent, with the server's detail text when the
        // body parses as SingleErrorDetails and the raw body otherwise.
        var singleErrorDetails = DeserializeObject<SingleErrorDetails>(response.Body);
        logger.LogError("Request {url} returned {statusCode} status code. {details}", url, response.StatusCode, singleErrorDetails?.Details ?? response.Body);
        // The message starts with the generic failed-operation label; a Forbidden response, for
        // example, adds the privileges text on the next line. Status codes not listed keep only
        // the generic label.
        var message = ResourcesProvider.GetString("STE_LABEL_OPERATION_FAILED") + "\r\n";
        switch (response.StatusCode)
        {
            // NoContent ends after logging, with no toast.
            case System.Net.HttpStatusCode.NoContent:
                return;
            case System.Net.HttpStatusCode.Forbidden:
                message += Resources.STR_INSUFFICIENT_PRIVILEGES;
                break;
            case System.Net.HttpStatusCode.BadRequest:
                message += Resources.STE_MESSAGE_ERROR_INCIDENT_COMMAND_BAD_REQUEST;
                break;
            // When error details were parsed, the toast shows only the generic label; without
            // them, the endpoint is treated as unreachable.
            case System.Net.HttpStatusCode.NotFound:
                // Endpoint not found
                if (singleErrorDetails == null)
                {
                    message += Resources.STR_SERVER_NOT_RESPONDING;
                }
                break;
            case (System.Net.HttpStatusCode)LicenseExceededStatusCode:
                message += GetMessageForMissionControlLicenseError(method);
                break;
            case System.Net.HttpStatusCode.InternalServerError:
                message += HandleInternalError(method, response);
                break;
        }

        // A silent call still logs, and for a license status on GET it still throws.
        if (!silent)
        {
            toastMessageService.DisplayLongToast(message);
        }
    }

    private string HandleInternalError(string method, IRestResponse response)
    {
        // Servers older than Globals.SecurityCenterVersion510 always get the not-responding text.
        if (scClient.SecurityCenterVersion < Lantedor.Mobile.Client.Globals.SecurityCenterVersion510)
        {
            return Resources.STR_SERVER_NOT_RESPONDING;
        }

        // The body is searched for status text in the order 400, 403, 460, and the first match
        // wins, so a body containing both 403 and 460 maps to insufficient privileges.
        if (response.Body.Contains("400"))
        {
            return Resources.STE_MESSAGE_ERROR_INCIDENT_COMMAND_BAD_REQUEST;
        }

        if (response.Body.Contains("403"))
        {
            return Resources.STR_INSUFFICIENT_PRIVILEGES;
        }

        if (response.Body.Contains("460"))
        {
            return GetMessageForMissionControlLicenseError(method);
        }

        return Resources.STR_SERVER_NOT_RESPONDING;
    }

    private string GetMessageForMissionControlLicenseError(string method)
    {
        // GET throws MCLicenseExceededException out through HandleInvalidResponse before any
        // toast, so read calls surface the exception instead of returning null; POST gets an
        // unavailable plus maximum-users message, and any other method gets the privileges text.
        switch (method)
        {
            case "GET":
                throw new MCLicenseExceededException();
            case "POST":
                return $"{Resources.STE_LABEL_INCIDENT_UNAVAILABLE} {Resources.STE_LABEL_MAXIMUM_USER_REACHED}";
            default:
                return Resources.STR_INSUFFICIENT_PRIVILEGES;
        }
    }

    private async Task<Guid> GetRoleIdAsync()
    {
        var query = new RoleQuery();
        query.RoleTypeIds.Add(MissionControlRoleType);
        var roles = await scClient.GetEntitiesAsync<MediaRouterRoleEntity>(query);
        // Takes the first matching role's id, and a null or empty result gives Guid.Empty.
        return roles?.Any() == true
            ? roles[0].Id
            : Guid.Empty;
    }
}
