/*
 * Raises a failed REST response as an exception, whose message names the failure and whose
 * ToString prints the response's own text.
 */
using System;
using System.Net;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;


namespace Lantedor.Sdk.Rest.Client.Connection
{
    public class RestResponseException : Exception
    {
        /// <summary>
        /// A network failure status wins over the HTTP code, giving messages such as
        /// "ConnectFailure" instead of "InternalServerError".
        /// </summary>
        private static string ExtractErrorMessage(IRestResponse response)
        {
            var message = response.StatusCode.ToString();
            if (response.WebExceptionStatus != WebExceptionStatus.Success)
            {
                message = response.WebExceptionStatus.ToString();
            }

            return message;
        }

        public IRestResponse Response { get; }

        public RestResponseException(IRestResponse response, Exception innerException = null)
            : base(
                ExtractErrorMessage(response), innerException)
        {
            Response = response;
        }

        public override string ToString()
        {
            return Response.ToString();
        }
    }
}
