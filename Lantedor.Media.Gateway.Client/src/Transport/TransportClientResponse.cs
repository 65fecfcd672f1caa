using System.IO;
using System.Net;

namespace Lantedor.Media.Gateway.Client.Transport
{
    /// <summary>
    /// Answer of a transport request: status, headers and the body read as text.
    /// </summary>
    public class TransportClientResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public string Body { get; set; }

        public bool Cancelled { get; set; }

        public long ContentLength { get; set; }

        public string ContentType { get; set; }

        public WebHeaderCollection Headers { get; set; }

        /// <summary>
        /// True when the payload is not text, so Body stays empty.
        /// </summary>
        public bool IsRaw { get; set; }

        public TransportClientResponse()
        {
        }

        public TransportClientResponse(HttpStatusCode statusCode, bool isRaw)
        {
            StatusCode = statusCode;
            IsRaw = isRaw;
        }

        /// <summary>
        /// Reads the whole body of the response as text and closes the response.
        /// </summary>
        public TransportClientResponse(WebResponse response)
        {
            using (response)
            {
                StatusCode = (response as HttpWebResponse)?.StatusCode ?? HttpStatusCode.OK;
                ContentLength = response.ContentLength;
                ContentType = response.ContentType;
                Headers = response.Headers;
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    Body = reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// True for any 2xx status.
        /// </summary>
        public bool IsSuccessStatusCode => (int)StatusCode >= 200 && (int)StatusCode <= 299;
    }
}
