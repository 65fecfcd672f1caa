namespace Lantedor.Sdk.Rest.Client.Role.Helpers
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Text;

    /// <summary>
    /// An exception thrown to force an http response with a specific error code and message.
    /// </summary>
    public class RestServerResponseException : Exception
    {
        /// <summary>
        /// The carried response is meant to be sent back as-is by whatever catches this exception.
        /// </summary>
        public HttpResponseMessage Response { get; private set; }

        /// <summary>
        /// Constructor that accepts a fully constructed <see cref="HttpResponseMessage"/> response instance.
        /// </summary>
        /// <param name="response">The instance of <see cref="HttpResponseMessage"/>.</param>
        public RestServerResponseException(HttpResponseMessage response)
        {
            Response = response;
        }
    }

    /// <summary>
    /// Class that contains trivial methods to help with request handling.
    /// </summary>
    public class RequestHelper
    {
        /// <summary>
        /// Throw an exception for the creation of an HttpResponseMessage that
        /// must be handled in the HttpRequester data path.
        /// </summary>
        /// <param name="code">The response status code</param>
        /// <param name="message">The response body text.</param>
        public static void ThrowResponseException(HttpStatusCode code, string message)
        {
            // The plain-text body uses StringContent's default text/plain media type.
            var response = new HttpResponseMessage(code);
            response.Content = new StringContent(message);
            throw new RestServerResponseException(response);
        }

        /// <summary>
        /// Throw an exception for the creation of an HttpResponseMessage that
        /// handles a response that wishes to return json data.
        /// </summary>
        /// <param name="code">The response status code</param>
        /// <param name="data">The response body data object.</param>
        public static void ThrowResponseException(HttpStatusCode code, JObject data)
        {
            var response = new HttpResponseMessage(code);
            // A null data object produces an empty plain-text body instead of the JSON "null".
            if (data != null)
            {
                response.Content = new StringContent(data.ToString(), Encoding.UTF8, System.Net.Mime.MediaTypeNames.Application.Json);
            }
            else
            {
                response.Content = new StringContent("");
            }
            throw new RestServerResponseException(response);
        }
    }
}
