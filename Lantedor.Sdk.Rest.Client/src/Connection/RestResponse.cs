/*
 * Turns a response into one object with status, headers, content metadata and a body. The response
 * can come from a WebResponse, an HttpResponseMessage, a transaction sub-result, a saved JSON
 * snapshot or a network failure status. Body text is kept raw, and image content is also kept as
 * bytes. The accessor methods parse Body as JSON each time they are called, so nothing parsed is
 * cached. Every path that sets Body then calls ParseLoginResponseBody. That call may override
 * StatusCode and fill LogonResult or PasswordConstraints, so it must run after StatusCode and Body
 * are both assigned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Lantedor.Sdk.Rest.Client.Connection
{
    public class RestResponse : IRestResponse
    {
        /// <summary>
        /// Chunk size in bytes used when copying image streams into memory.
        /// </summary>
        private const int _defaultBufferSize = 16384;

        #region Members

        public HttpStatusCode StatusCode { get; set; }
        public WebExceptionStatus WebExceptionStatus { get; set; }
        public string Body { get; set; }
        public long ContentLength { get; set; }
        public string ContentType { get; set; }
        public bool Cancelled { get; set; }
        public WebHeaderCollection Headers { get; set; }
        public string LogonResult { get; set; }
        public IPasswordConstraints PasswordConstraints { get; set; }
        /// <summary>
        /// Filled only when ContentType contains "image"; otherwise it stays null.
        /// </summary>
        public byte[] ImageBuffer { get; private set; }

        #endregion Members

        #region Methods

        public RestResponse()
        {
        }

        /// <summary>
        /// Runs login parsing, so a JSON body with LogonResult "InsufficientPrivileges" turns any
        /// given code into Forbidden.
        /// </summary>
        public RestResponse(HttpStatusCode code, bool cancelled = false, string body = null)
        {
            StatusCode = code;
            Cancelled = cancelled;
            Body = body;
            ParseLoginResponseBody();
        }

        public RestResponse(WebResponse response)
        {
            ParseResponse(response);
        }

        /// <summary>
        /// Fills an instance made with the parameterless constructor; callers must await it before
        /// reading any property.
        /// </summary>
        public Task ParseAsync(HttpResponseMessage response, bool readBody = true)
        {
            return ParseResponseAsync(response, readBody);
        }

        public RestResponse(ITransactionResult response)
        {
            StatusCode = response.StatusCode;
            Cancelled = false;
            Body = response.Result;
            ParseLoginResponseBody();
        }

        /// <summary>
        /// Represents a transport failure with no HTTP reply: status is forced to 500, Body stays
        /// null, and Cancelled is true only for RequestCanceled.
        /// </summary>
        public RestResponse(WebExceptionStatus webExceptionStatus)
        {
            StatusCode = HttpStatusCode.InternalServerError;
            WebExceptionStatus = webExceptionStatus;
            Cancelled = webExceptionStatus == WebExceptionStatus.RequestCanceled;
        }

        /// <summary>
        /// A null or empty Body yields an empty JObject instead of a parse attempt; non-empty text
        /// that is not a JSON object makes JObject.Parse throw.
        /// </summary>
        public JObject Get()
        {
            JObject retVal = null;
            if (!string.IsNullOrEmpty(Body))
            {
                retVal = JObject.Parse(Body);
            }
            else
            {
                retVal = new JObject();
            }
            return retVal;
        }

        /// <summary>
        /// Unlike Get(), parses Body directly, with no empty-body branch.
        /// </summary>
        public JArray GetArray()
        {
            return JArray.Parse(Body);
        }

        public T Get<T>()
        {
            return JsonConvert.DeserializeObject<T>(Body);
        }

        public T GetFieldFromResponse<T>(string field)
        {
            JObject obj = JObject.Parse(Body);
            JToken token = obj.SelectTokenIgnoreCase(field);

            return token.ToObject<T>();
        }

        /// <summary>
        /// Returns false with result set to default(T) in each failure case: Body not an object,
        /// field absent, or conversion throwing; true only when the token exists and converts.
        /// </summary>
        public bool TryGetFieldFromResponse<T>(string field, out T result)
        {
            var fieldFound = false;
            try
            {
                JObject obj = JObject.Parse(Body);
                JToken token = obj.SelectTokenIgnoreCase(field);
                if (token != null)
                {
                    result = token.ToObject<T>();
                    fieldFound = true;
                }
                else
                {
                    result = default(T);
                }
            }
            catch (Exception)
            {
                result = default(T);
            }

            return fieldFound;
        }

        /// <summary>
        /// Accepts either shape: a JSON array gives one entry per element, a single object gives a
        /// one-item list, and anything JSONHelper.TryParse rejects for both gives an empty list.
        /// </summary>
        public List<JObject> GetList()
        {
            var retVal = new List<JObject>();
            if (JSONHelper.TryParse(Body, out JArray retValArray))
            {
                foreach (var item in retValArray)
                {
                    var json = item.Value<JObject>();
                    retVal.Add(json);
                }

                return retVal;
            }

            if (JSONHelper.TryParse(Body, out JObject retValObj))
            {
                retVal.Add(retValObj);
                return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Expects Body to be a JSON array and reads the same field from each element, keeping
        /// array order in the result.
        /// </summary>
        public List<T> GetListFieldFromResponse<T>(string field)
        {
            var retVal = new List<T>();
            JArray list = JArray.Parse(Body);

            foreach (JToken token in list)
            {
                var objField = token.SelectTokenIgnoreCase(field).ToObject<T>();

                retVal.Add(objField);
            }

            return retVal;
        }

        /// <summary>
        /// Snapshot keeps only status (as its integer value), body and cancel flag; headers,
        /// content type and image bytes are dropped.
        /// </summary>
        public JObject ToJson()
        {
            var retVal = new JObject();
            retVal.Add("StatusCode", (int)StatusCode);
            retVal.Add("Body", Body);
            retVal.Add("Cancelled", Cancelled);

            return retVal;
        }

        /// <summary>
        /// Inverse of ToJson; going through the constructor reruns login parsing, so LogonResult
        /// and PasswordConstraints are rebuilt from the body.
        /// </summary>
        public static RestResponse FromJson(JObject obj)
        {
            var status = (HttpStatusCode)obj.SelectIntToken("StatusCode");
            var cancelled = (bool)obj.SelectBoolToken("Cancelled");
            var body = obj.SelectStringToken("Body");
            return new RestResponse(status, cancelled, body);
        }

        /// <summary>
        /// WebExceptionStatus defaults to Success, so only failure-built responses take the first
        /// format; others print, for example, "StatusCode: NotFound, Cancelled: False, Body
        /// :{...}".
        /// </summary>
        public override string ToString()
        {
            var responseBody = string.IsNullOrEmpty(Body) ? string.Empty : ", Body :" + Body;
            if (WebExceptionStatus != WebExceptionStatus.Success)
            {
                return $"WebExceptionStatus: {WebExceptionStatus}, Cancelled: {Cancelled}{responseBody}";
            }

            return $"StatusCode: {StatusCode}, Cancelled: {Cancelled}{responseBody}";
        }

        private void ParseResponse(WebResponse response)
        {
            string requestResponse = null;
            if (response != null)
            {
                Headers = response.Headers;
                ContentLength = response.ContentLength;
                ContentType = response.ContentType;

                // Status is read before the stream so the catch below can decide on it.
                StatusCode = response.ExtractHttpStatusCode();
                using (Stream responseStream = response.GetResponseStream())
                {
                    try
                    {
                        if (responseStream != null && responseStream.CanRead)
                        {
                            if (ContentType.Contains("image"))
                            {
                                byte[] buffer = new byte[_defaultBufferSize];
                                using (MemoryStream ms = new MemoryStream())
                                {
                                  int read;
                                  // Read returns 0 only at end of stream, which ends the copy
                                  // loop.
                                  while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                                  {
                                    ms.Write(buffer, 0, read);
                                  }

                                  ImageBuffer = ms.ToArray();
                                  requestResponse = ImageBuffer.ToString();
                                }
                            }
                            else
                            {
                                using (StreamReader reader = new StreamReader(responseStream))
                                {
                                    requestResponse = reader.ReadToEnd();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A read failure is rethrown only for 200 or 201, where a body was
                        // expected; for other statuses it is swallowed and Body stays null.
                        if (StatusCode == HttpStatusCode.OK || StatusCode == HttpStatusCode.Created)
                        {
                            throw;
                        }
                    }
                }

                Body = requestResponse;
                ParseLoginResponseBody();
            }
            else
            {
                // A missing WebResponse is reported as 500 with no body or headers.
                StatusCode = HttpStatusCode.InternalServerError;
            }
        }

        private async Task ParseResponseAsync(HttpResponseMessage response, bool readBody = true)
        {
            if (response != null)
            {
                Headers = new WebHeaderCollection();
                // Copies only the message headers, adding each value of a multi-valued header
                // separately; content headers are read separately below.
                response.Headers.ForEach(
                    x => x.Value.ForEach(
                        y =>
                        {
                            Headers.Add(x.Key, y);
                        }));

                // A missing Content-Length becomes 0.
                ContentLength = response.Content.Headers.ContentLength.HasValue ? response.Content.Headers.ContentLength.Value : 0;
                ContentType = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.MediaType : null;
                StatusCode = response.StatusCode;

                string body = null;

                // With readBody false the stream is not opened, Body ends as null, and login
                // parsing below then does nothing.
                if (readBody)
                {
                    using (Stream contentSream = await response.Content.ReadAsStreamAsync())
                    {
                        try
                        {
                            if (contentSream.CanRead)
                            {
                                // Null-safe, since ContentType is null when the content carries no
                                // Content-Type header.
                                if (ContentType?.Contains("image") == true)
                                {
                                    byte[] buffer = new byte[_defaultBufferSize];
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        int read;
                                        while ((read = contentSream.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            ms.Write(buffer, 0, read);
                                        }

                                        ImageBuffer = ms.ToArray();
                                        body = ImageBuffer.ToString();
                                    }
                                }
                                else
                                {
                                    using (StreamReader reader = new StreamReader(contentSream))
                                    {
                                        body = await reader.ReadToEndAsync();
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Same rule as the synchronous path: failures are rethrown only for
                            // 200 or 201.
                            if (StatusCode == HttpStatusCode.OK || StatusCode == HttpStatusCode.Created)
                            {
                                throw;
                            }
                        }
                    }
                }

                Body = body;
                ParseLoginResponseBody();
            }
            else
            {
                StatusCode = HttpStatusCode.InternalServerError;
            }
        }

        /// <summary>
        /// Only bodies starting with "{" are tried, so arrays and plain text skip JSON parsing
        /// entirely.
        /// </summary>
        private void ParseLoginResponseBody()
        {
            if (!string.IsNullOrEmpty(Body) && Body.StartsWith("{"))
            {
                try
                {
                    var obj = JObject.Parse(Body);
                    LogonResult = obj.SelectStringToken("LogonResult");
                    // "InsufficientPrivileges" overrides the HTTP status with Forbidden whatever
                    // the server returned.
                    if (LogonResult != null && LogonResult == "InsufficientPrivileges")
                    {
                        StatusCode = HttpStatusCode.Forbidden;
                    }
                    else if (StatusCode == HttpStatusCode.Unauthorized || StatusCode == HttpStatusCode.Forbidden)
                    {
                        // PasswordConstraints is read as a string token and then deserialized, so
                        // the server is expected to send it as JSON text; it is only looked at on
                        // 401 or 403.
                        var constraints = obj.SelectStringToken("PasswordConstraints");
                        if (constraints != null)
                        {
                            PasswordConstraints = JsonConvert.DeserializeObject<PasswordConstraints>(constraints);
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing. Body isn't a valid json object.
                }
            }
        }
        #endregion Methods
    }
}
