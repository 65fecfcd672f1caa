/*
 * Names of the HTTP headers that carry credentials and the impersonated app ID.
 */
namespace Lantedor.Media.Gateway.Client.Transport
{
	public class TransportHeaders
	{
		public const string AuthorizationHeader = "Authorization";

		public const string ImpersonatedAppIdHeader = "ImpersonatedAppId";
	}
}
