using System;
using System.Net.Http;

using Microsoft.AspNet.SignalR.Client;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Custom SignalR client that allows us to override the ServerCertificateCustomValidationCallback property because that
    /// property is not supported on other OSs than Windows.
    /// See: https://stackoverflow.com/questions/39807053/c-sharp-signalr-client-on-non-windows-linux-servercertificatecustomvalidationc
    /// </summary>
    public class SignalRHttpClient : Microsoft.AspNet.SignalR.Client.Http.DefaultHttpClient
    {
        private readonly Func<HttpRequestMessage, System.Security.Cryptography.X509Certificates.X509Certificate2, System.Security.Cryptography.X509Certificates.X509Chain, System.Net.Security.SslPolicyErrors, bool> _serverCertificateValidationCallback;

        public SignalRHttpClient(Func<HttpRequestMessage, System.Security.Cryptography.X509Certificates.X509Certificate2, System.Security.Cryptography.X509Certificates.X509Chain, System.Net.Security.SslPolicyErrors, bool> serverCertificateValidationCallback)
        {
            _serverCertificateValidationCallback = serverCertificateValidationCallback;
        }

        /// <summary>
        /// Each connection gets a new handler; without a callback the platform's default
        /// certificate checking applies.
        /// </summary>
        protected override HttpMessageHandler CreateHandler()
        {
            HttpClientHandler handler = new HttpClientHandler();

            if (_serverCertificateValidationCallback != null)
            {
                try
                {
                    // Some platforms throw NotImplementedException for this setter, so the custom
                    // check is silently dropped there and default validation is used.
                    handler.ServerCertificateCustomValidationCallback = _serverCertificateValidationCallback;
                }
                catch (NotImplementedException)
                {
                    // Fallback to default value because custom value is not supported.
                }
            }

            return handler;
        }
    }
}
