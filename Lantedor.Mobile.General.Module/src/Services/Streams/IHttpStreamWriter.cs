using System.IO;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Mobile.General.Services.Streams;

/// <summary>
/// Opens a request to the server whose body is sent while it is written.
/// </summary>
public interface IHttpStreamWriter
{
    /// <summary>
    /// Starts a chunked POST of <paramref name="uri"/> (relative to the server of
    /// <paramref name="rest"/>, with its authorization). What is written to the returned stream is
    /// sent at once; disposing the stream ends the request.
    /// </summary>
    Task<Stream> OpenAsync(IRestConnection rest, string uri);
}
