using System.Net;

namespace Lantedor.Sdk.Rest.Client.Connection;

/// <summary>
/// Abstraction over an HTTP response that exposes only its status code.
/// </summary>
public interface IHttpWebResponse
{
	/// <summary>
	/// Gets the status of the response.
	/// </summary>
	HttpStatusCode StatusCode { get; }
}
