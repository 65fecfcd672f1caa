using Lantedor.Mobile.Core.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Net.Http;
using Lantedor.Mobile.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Services.Api;

public interface IMissionControlQueryService
{
    /// <summary>
    /// Base endpoint for requests that go through the reverse proxy.
    /// </summary>
    Task<string> GetReverseProxyEndpointAsync();
    Task<IList<T>> FetchAllAsync<T>(string url);
    /// <summary>
    /// isSilent controls how failures are reported.
    /// </summary>
    Task<IRestResponse> SendRequestAsync(string method, string url, string? content = null, bool isSilent = false);

    Task<bool> SendMultipartFormDataAsync(MultipartFormDataContent content, string url, string method, string boundary);
    /// <summary>
    /// readBytes tells the call to read the response body as bytes; isSilent keeps failures out of
    /// the toasts (they are still logged).
    /// </summary>
    Task<Result<byte[]>> SendReverseProxyRequestAsync(string method, string url, CancellationToken cancelToken, bool readBytes = false, bool isSilent = false);

    T? DeserializeObject<T>(string content);
}

/// <summary>
/// Creates query services that each log through their own logger.
/// </summary>
public interface IMissionControlQueryServiceFactory
{
    IMissionControlQueryService CreateService<TLoggerType>();
    IMissionControlQueryService CreateService(ILogger logger);
}
