using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Transport layer for the Lantedor.Sdk.Rest.Client object model and the Metro REST interface.
    /// </summary>
    public class RestConnection : IDisposable, IRestConnection
    {
        protected const int WaitForRestDelay = 3000; // 3 sec
        protected const int MaxUriLength = 2000;
        private const int MaxHubCallDelay = 60000;
        private const int RestCallFallbackTimeout = 40000; // 40 second
        protected StreamerBase _restStreamer = null;
        protected object _lock = new object();

        private static readonly Regex NormalizeRegex = new Regex(@"[^a-zA-Z0-9 ._-]", RegexOptions.Compiled);
        private static readonly TimeSpan HttpClientDefaultTimeout = TimeSpan.FromMilliseconds(RestCallFallbackTimeout);  // 40 second
        protected Dictionary<string, KeyValuePair<string, string>> _additionalHeaders = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// Gets the URI of the REST server.
        /// </summary>
        /// <value>The REST server URL.</value>
        public string RestServerUrl { get; private set; }

        protected string _restConnectionTestUrl = "v2/help";

        protected string _authorizationHeader;

        protected HttpClientPool _poolHttpClient;

        /// <summary>
        /// Gets or sets the Basic Authorization HTTP header value sent to the REST server.
        /// </summary>
        /// <value>The authorization header.</value>
        public string AuthorizationHeader
        {
            get => _authorizationHeader;
            set
            {
                _authorizationHeader = value;
                // The header is also pushed to the streamer, which makes its own calls. The
                // streamer must exist, so this throws once the connection is disposed.
                _restStreamer.AuthorizationHeader = value;
            }
        }

        protected string _appName = "Unknown";

        public string AppName
        {
            get => _appName;
            set
            {
                _appName = NormalizeValue(value);
                AddAdditionalHeader("RestAppName", _appName);
            }
        }

        public bool StreamerStarted => _restStreamer == null ? false : _restStreamer.StreamerStarted;
        
        public ConnectionStats ConnectionStats => Stats;
        public bool AllowImpersonate { get; set; }
        public string EntitiesStreamHubName { get; set; }

        protected uint _retryCount = 0;
        protected TimeSpan _retryDelay = TimeSpan.Zero;

        public TimeSpan RetryDelay
        {
            get => _retryDelay;
            set
            {
                _retryDelay = value;
                // Mirrored to the streamer so its own calls retry with the same delay.
                _restStreamer.RetryDelay = value;
            }
        }

        public uint RetryCount
        {
            get => _retryCount;
            set
            {
                _retryCount = value;
                _restStreamer.RetryCount = value;
            }
        }

        public EventFilter CurrentEventFilter => _restStreamer == null ? new EventFilter() : _restStreamer.CurrentEventFilter;
        public Func<string, CertificateValidationData, bool> CertificateValidationCallback { get; set; }
        public ConnectionStats Stats { get; private set; } = new ConnectionStats();
        public string StreamerConnectionId => _restStreamer.StreamerConnectionId;

        /// <summary>
        /// Additional headers send in all requests send to rest
        /// </summary>
        public ReadOnlyDictionary<string, KeyValuePair<string, string>> AdditionalHeaders => new ReadOnlyDictionary<string, KeyValuePair<string, string>>(_additionalHeaders);

        /// <summary>
        /// Returns the current value of internal SignalR connection state.
        /// Equivalent to Lantedor.Sdk.Rest.Client.Connection.RestConnection.Streamer.StreamerConnectionState.
        /// </summary>
        public virtual StreamerBase.ConnectionState StreamerConnectionState => _restStreamer.StreamerConnectionState;

        /// <summary>
        /// Gets the reference to the proper streamer based on the Api Gateway running.
        /// </summary>
        public StreamerBase Streamer => _restStreamer;

        public bool OptimizeTransactions => true;

        public event Action<StreamerBase.ConnectionState> SignalRStateChanged;
        public event Action<Guid, string, uint> EntityInvalidated;
        public event Action<Guid, string> EntityRemoved;
        public event Action<Guid, string> EntityAdded;
        public event Action<JObject> EventReceived;
        public event Action<JObject> QueryReceived;
        public event Action<Guid, JObject, Guid, Guid> RequestReceived;
        public event Action<Guid, string, string, string, string, string> ConsoleCommandRequestReceived;
        public event Action<RequestExecutedArgs> RequestExecuted;
        
        
        /// <summary>
        /// Event that is fired when an UnauthorizedAccess response is received.
        /// This is experimental and is question dependant.
        /// </summary>
        public event EventHandler UnauthorizedAccess;

        /// <summary>
        /// Use Http compression
        /// </summary>
        public bool SupportHttpCompression { get; set; } = true;

        /// <summary>
        /// Generate additional information when network activity occurs.
        /// </summary>
        public bool GenerateCallStackInfo { get; set; } = false;

        /// <summary>
        /// Type of streaming socket used to receive notifications.
        /// </summary>
        public enum StreamerType
        {
            SignalR = 0,
            SSE = 1,
        }

        /// <summary>
        /// The HTTP verbs the REST SDK server answers, as passed to ExecuteRequestAsync.
        /// </summary>
        public static class HttpMethod
        {
            public const string GET = "GET";
            public const string POST = "POST";
            public const string PUT = "PUT";
            public const string DELETE = "DELETE";
        }

        /// <summary>
        /// Setup of the connection to the REST SDK server.
        /// </summary>
        /// <param name="streamerType">Type of streaming socket to establish. Default value is 'SignalR'</param>
        public RestConnection(StreamerType streamerType = StreamerType.SignalR)
        {
            // The streamer is built first, because the handlers below and the property setters
            // used by SetupConnection assume it exists.
            BuildStreamer(streamerType);

            _restStreamer.StreamerStateChanged += Streamer_StreamerStateChanged;
            _restStreamer.EntityInvalidated += Streamer_EntityInvalidated;
            _restStreamer.EntityRemoved += Streamer_EntityRemoved;
            _restStreamer.EntityAdded += Streamer_EntityAdded;
            _restStreamer.EventReceived += Streamer_EventReceived;
            _restStreamer.QueryReceived += Streamer_QueryReceived;
            _restStreamer.RequestReceived += Streamer_RequestReceived;
            _restStreamer.ConsoleCommandRequestReceived += Streamer_ConsoleCommandRequestReceived;

            EntitiesStreamHubName = "EntitiesStreamHub";
            // Clients are created lazily through BuildHttpClient, so a subclass override also
            // applies to pooled clients.
            _poolHttpClient = new HttpClientPool(false, () => { return BuildHttpClient(); });
        }

        /// <summary>
        /// Setup of the connection to the REST SDK server.
        /// </summary>
        /// <param name="url">URI of the REST server</param>
        /// <param name="username">User name used to log all calls to the REST server.</param>
        /// <param name="password">Password of the Lantedor user</param>
        /// <param name="streamerType">Type of streaming socket to establish. Default value is 'SignalR'</param>
        public RestConnection(string url, string username, string password, StreamerType streamerType = StreamerType.SignalR) : this(streamerType)
        {
            SetupConnection(url, username, password);
        }
        
        /// <summary>
        /// Setup of the connection to the REST SDK server.
        /// </summary>
        /// <param name="url">URI of the REST server</param>
        /// <param name="authorizationToken">Letter-for-letter Authorization header value ("<authorizationScheme>credentials</authorizationScheme>") of the Lantedor user"/></param>
        /// <param name="streamerType">Type of streaming socket to establish. Default value is 'SignalR'</param>
        public RestConnection(string url, string authorizationToken, StreamerType streamerType = StreamerType.SignalR) : this(streamerType)
        {
            SetupConnection(url, authorizationToken);
        }

        /// <summary>
        /// Disposes the object model connection to the Security Center REST server. 
        /// </summary>
        public virtual void Dispose()
        {
            //Dispose of the streamer
            if (_restStreamer != null)
            {
                _restStreamer.Dispose();
                // Handlers are detached after disposal so the streamer no longer holds references
                // to this connection.
                RemoveReferenceFromStreamer();
            }

            _restStreamer = null;
            RestServerUrl = null;
        }

        /// <summary>
        /// Asynchronous variant of <see cref="Dispose"/>, which also disposes unmanaged resources.
        /// </summary>
        public virtual async Task DisposeAsync()
        {
            if (_restStreamer != null)
            {
                await _restStreamer.DisposeAsync();
                RemoveReferenceFromStreamer();
            }
            _restStreamer = null;
        }

        /// <summary>
        /// Override this method if you need to customized the streamer to use.
        /// </summary>
        /// <param name="streamerType">The type of streamer to build</param>
        public virtual void BuildStreamer(StreamerType streamerType = StreamerType.SignalR)
        {
            if (streamerType == StreamerType.SignalR)
            {
                _restStreamer = new SignalRStreamer(this);
            }
            else
            {
                _restStreamer = new SSEStreamer(this);
            }
        }

        /// <summary>
        /// Create a new REST transaction.
        /// </summary>
        /// <returns>An instance of IRestTransaction that implement the Composite pattern.</returns>
        public virtual IRestTransaction CreateTransaction()
        {
            return new RestTransaction(this);
        }

        /// <summary>
        /// Normalizes the value by removing unwanted characters.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string NormalizeValue(string input)
        {
            // Strips every character other than letters, digits, space, '.', '_' and '-'. For
            // example, "My App#1" becomes "My App1". Null or empty input gives "Unknown", but
            // input made only of stripped characters gives an empty string.
            if (!string.IsNullOrEmpty(input))
            {
                return NormalizeRegex.Replace(input, string.Empty);
            }

            return "Unknown";
        }

        /// <summary>
        /// Configure the parameters needed to interact with the Restful API of Security Center.
        /// </summary>
        /// <param name="url">URI of the REST server</param>
        /// <param name="username">User name used to log all calls to the REST server.</param>
        /// <param name="password">Password of the Lantedor user</param>
        public virtual void SetupConnection(string url, string username, string password)
        {
            RestServerUrl = url;
            var token = BuildBasicAuthorizationHeader(username, password);
            AuthorizationHeader = token;
        }

        /// <summary>
        /// Configure the parameters needed to interact with the Restful API of Security Center.
        /// </summary>
        /// <param name="url">URI of the REST server.</param>
        /// <param name="authorizationToken">Letter-for-letter Authorization header value ("<authorizationScheme>credentials</authorizationScheme>") of the Lantedor user"/></param>
        public virtual void SetupConnection(string url, string authorizationToken)
        {
            RestServerUrl = url;
            AuthorizationHeader = authorizationToken;
        }

        /// <summary>
        /// Executes a Restful API request then returns the response.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <returns>The response from the Restful command.</returns>
        public virtual async Task<IRestResponse> ExecuteRequestAsync(string uri, string verb, string body, Action<HttpWebRequest> modifyRequest, CancellationToken? cancelToken = null, string contentType = null)
        {
            // An empty POST body is sent as "{}", since BuildRequestAsync writes no content for a
            // null body.
            if (verb.ToUpper() == "POST" && string.IsNullOrEmpty(body))
            {
                body = "{}";
            }

            DateTime start = DateTime.UtcNow;

            WebResponse response = await ExecuteWebRequestWithRetryAsync(uri, verb, body, modifyRequest, cancelToken, contentType).ConfigureAwait(false);
            // RestResponse is built before the response is disposed, so it must copy everything it
            // needs out of the response.
            var result = new RestResponse(response);
            response.Dispose();

            DateTime end = DateTime.UtcNow;
            Stats.AddReceivedByte(result.ContentLength);
            Stats.AddHttpMethod(uri, verb, body, result.ContentLength, start, end);

            // Raised on every call answered with InvalidCredentials. The response is still
            // returned to the caller.
            if (result.LogonResult == "InvalidCredentials")
            {
                UnauthorizedAccess?.Invoke(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Executes a Restful API request then returns the response.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <param name="timeout">Request timeout. Default is 40 seconds</param>
        /// <returns>The response from the Restful command.</returns>
        public virtual async Task<IRestResponse> ExecuteHttpRequestAsync(string uri, string verb, string body, Action<HttpRequestMessage> modifyRequest, CancellationToken? cancelToken = null, string contentType = null, TimeSpan? timeout = null)
        {
            if (verb.ToUpper() == "POST" && string.IsNullOrEmpty(body))
            {
                body = "{}";
            }

            DateTime start = DateTime.UtcNow;

            HttpResponseMessage response = await ExecuteHttpRequestWithRetryAsync(uri, verb, body, modifyRequest, cancelToken, contentType, timeout).ConfigureAwait(false);

            var result = new RestResponse();
            await result.ParseAsync(response, true);
            response.Dispose();

            DateTime end = DateTime.UtcNow;
            Stats.AddReceivedByte(result.ContentLength);
            Stats.AddHttpMethod(uri, verb, body, result.ContentLength, start, end);

            if (result.LogonResult == "InvalidCredentials")
            {
                UnauthorizedAccess?.Invoke(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Executes a Restful API request then returns
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="contentType">Content-Type of the request</param>
        /// <returns>The response from the Restful command.</returns>
        public virtual Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? cancelToken = null, string contentType = null)
        {
            return ExecuteHttpRequestAsync(uri, verb, body, null, cancelToken, contentType);
        }

        /// <summary>
        /// Executes a Restful API Command using HttpWebRequest().GetStreamAsync() API.
        /// This is used for large query.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="callback">Callback function to call with each chunk of data received.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <returns>The last chunk of data received from the server.</returns>
        public virtual Task<IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, Func<JObject, Task> callback, CancellationToken? cancelToken = null)
        {
            return GetStreamedJsonAsync(uri, verb, body, (Action<HttpRequestMessage>)null, callback, cancelToken);
        }

        /// <summary>
        /// Executes a Restful API Command using HttpWebRequest().GetStreamAsync() API.
        /// This is used for large query.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="callback">Callback function to call with each chunk of data received.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <returns>The last chunk of data received from the server.</returns>
        public virtual async Task<IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, Action<HttpWebRequest> modifyRequest, Func<JObject, Task> callback, CancellationToken? cancelToken = null)
        {
            DateTime start = DateTime.UtcNow;
            WebResponse webResponse = await ExecuteWebRequestWithRetryAsync(uri, verb, body, modifyRequest, cancelToken, "application/octet-stream").ConfigureAwait(false);

            long received = 0;
            // This is a placeholder that is always replaced in finally. A failure while reading
            // still propagates after the statistics are recorded and the response is disposed.
            RestResponse result = new RestResponse(HttpStatusCode.InternalServerError, false);
            try
            {
                using (Stream stream = webResponse.GetResponseStream())
                {
                    received = await ReadStreamedResponseAsync(stream, callback, cancelToken);
                }
            }
            finally
            {
                DateTime end = DateTime.UtcNow;
                Stats.AddHttpMethod(uri, verb, body, received, start, end);

                // The returned response is built from the headers and status only, because the
                // body stream has already been consumed by the callbacks.
                result = new RestResponse(webResponse);
                webResponse.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Executes a Restful API Command using HttpWebRequest().GetStreamAsync() API.
        /// This is used for large query.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="verb">HTTP method to be used to send the data (E.g. POST, GET, PUT, DELETE).</param>
        /// <param name="body">Json value that will be sent to the server.</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="callback">Callback function to call with each chunk of data received.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="timeout">Request timeout. Default is 40 seconds</param>
        /// <returns>The last chunk of data received from the server.</returns>
        public virtual async Task<IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, Action<HttpRequestMessage> modifyRequest, Func<JObject, Task> callback, CancellationToken? cancelToken = null, TimeSpan? timeout = null)
        {
            DateTime start = DateTime.UtcNow;
            HttpResponseMessage webResponse = await ExecuteHttpRequestWithRetryAsync(uri, verb, body, modifyRequest, cancelToken, "application/octet-stream", timeout).ConfigureAwait(false);

            long received = 0;
            RestResponse result = new RestResponse(HttpStatusCode.InternalServerError, false);
            try
            {
                using (Stream stream = await webResponse.Content.ReadAsStreamAsync())
                {
                    received = await ReadStreamedResponseAsync(stream, callback, cancelToken);
                }
            }
            finally
            {
                DateTime end = DateTime.UtcNow;
                Stats.AddHttpMethod(uri, verb, body, received, start, end);

                result = new RestResponse();
                // false presumably skips reading the body, which the callbacks have already
                // consumed. Compare true in ExecuteHttpRequestAsync.
                await result.ParseAsync(webResponse, false);
                webResponse.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reads a stream holding one or more consecutive top-level JSON objects and hands each one
        /// to the callback as it is parsed. The whole result is never held in memory.
        /// </summary>
        private async Task<long> ReadStreamedResponseAsync(Stream stream, Func<JObject, Task> callback, CancellationToken? cancelToken = null)
        {
            long received = 0;
            using (StreamReader sr = new StreamReader(stream))
            {
                while (!sr.EndOfStream)
                {
                    // A new reader is built on each outer pass over the same StreamReader.
                    // SupportMultipleContent lets one reader move across back-to-back JSON values.
                    JsonSerializer serializer = new JsonSerializer();
                    JsonTextReader jReader = new JsonTextReader(sr);
                    jReader.SupportMultipleContent = true;

                    CancellationToken token = CancellationToken.None;
                    if (cancelToken.HasValue)
                    {
                        token = cancelToken.Value;
                    }

                    while (await jReader.ReadAsync(token))
                    {
                        JObject obj = serializer.Deserialize<JObject>(jReader);
                        if (callback != null)
                        {
                            // The callback is awaited before the next object is read, so a slow
                            // callback applies back-pressure to the download.
                            await callback(obj).ConfigureAwait(false);
                        }

                        if (obj != null)
                        {
                            // "received" counts the characters of the re-serialized object, not
                            // the wire bytes. Compressed or differently formatted input makes this
                            // diverge from the real traffic.
                            received += obj.ToString().Length;
                            Stats.AddReceivedByte(obj.ToString().Length);
                        }

                    }
                }
            }

            return received;
        }

        /// <summary>
        /// Test and wait until Rest is available.
        /// </summary>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <returns></returns>
        public virtual async Task<IRestResponse> WaitForRestReadyAsync(CancellationToken cancelToken)
        {
            // Polls the test URL every 3 seconds until it returns OK. It stops early on
            // cancellation, on 401 or 403 (credentials will not fix themselves by waiting), or on
            // a timeout or cancel status in a RestResponseException. Every other failure just
            // waits and retries.
            while (true)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    return new RestResponse(HttpStatusCode.RequestTimeout, true);
                }

                try
                {
                    var response = await ExecuteRequestAsync(_restConnectionTestUrl, "GET", null, cancelToken).ConfigureAwait(false);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return new RestResponse(HttpStatusCode.OK, false);
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized
                        || response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return response;
                    }
                    else
                    {
                        // The delay ignores cancelToken, so cancellation is noticed only on the
                        // next loop pass, up to 3 seconds later.
                        await Task.Delay(WaitForRestDelay).ConfigureAwait(false);
                    }
                }
                catch (RestResponseException ex)
                {
                    if (ex.Response.WebExceptionStatus == WebExceptionStatus.Timeout ||
                        ex.Response.WebExceptionStatus == WebExceptionStatus.RequestCanceled)
                    {
                        return new RestResponse(HttpStatusCode.RequestTimeout, true);
                    }

                    await Task.Delay(WaitForRestDelay).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    await Task.Delay(WaitForRestDelay).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Helper function that returns a Basic Authorization HTTP header value.
        /// </summary>
        /// <param name="username">User name used to log all calls to the SDK server.</param>
        /// <param name="password">Password of the Lantedor user</param>
        /// <returns>Basic Authorization HTTP header value.</returns>
        public static string BuildBasicAuthorizationHeader(string username, string password)
        {
            // A null password is encoded as empty, so the header is "Basic " + Base64("user:").
            if (password == null)
            {
                password = "";
            }

            // For example, user "a" with password "b" encodes "a:b" as UTF-8, giving "Basic YTpi".
            var buffer = System.Text.Encoding.UTF8.GetBytes(username + ":" + password);
            string token = System.Convert.ToBase64String(buffer);
            return "Basic " + token;
        }

        /// <summary>
        /// Helper function that return token authorization HTTP header value.
        /// </summary>
        /// <param name="token">Security Center token.</param>
        /// <returns>Token Authorization HTTP header value.</returns>
        public static string BuildTokenAuthorizationHeader(string token)
        {
            return "Token " + token;
        }
       
        public void AddAdditionalHeader(string headerKey, string headerValue, bool normalize = true)
        {
            // SetImpersonatedApp passes normalize false so the credential's characters survive as
            // is.
            var value = normalize ? NormalizeValue(headerValue) : headerValue;
            // Keyed by header name, so setting the same header again replaces its value instead of
            // duplicating it.
            _additionalHeaders[headerKey] = new KeyValuePair<string, string>(headerKey, value);
        }

        /// <summary>
        /// Set the impersonator credentials to use in the request.
        /// </summary>
        public void SetImpersonatedApp(string serviceCredential, Guid app)
        {
            AddAdditionalHeader("ImpersonateServiceCredential", serviceCredential, false);
            AddAdditionalHeader("ImpersonateApp", app.ToString(), false);
        }

        /// <summary>
        /// Executes the request with retry when necessary.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the server URI.</param>
        /// <param name="method">Http method</param>
        /// <param name="body">Http body</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <returns></returns>
        public virtual async Task<WebResponse> ExecuteWebRequestWithRetryAsync(string uri, string method, object body, Action<HttpWebRequest> modifyRequest = null, CancellationToken? cancelToken = null, string contentType = null)
        {
            // Same attempt count as the HttpClient path: RetryCount + 1 tries. Here only
            // connection-related WebException statuses are retried, and any other status is
            // converted and thrown at once.
            int retryCount = 0;
            WebException lastException;

            do
            {
                try
                {
                    return await ExecuteWebRequestAsync(uri, method, body, modifyRequest, cancelToken, contentType).ConfigureAwait(false);
                }
                catch (WebException ex)
                {
                    lastException = ex;
                    if (ex.Status.IsConnectionRelated())
                    {
                        // We should retry this connect problem.
                        retryCount++;

                        await Task.Delay(this.RetryDelay).ConfigureAwait(false);
                    }
                    else
                    {
                        throw ex.ToRestResponseException();
                    }
                }
            } while (retryCount <= this.RetryCount);

            throw lastException.ToRestResponseException();
        }

        /// <summary>
        /// Executes the request with retry when necessary.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the server URI.</param>
        /// <param name="method">Http method</param>
        /// <param name="body">Http body</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <param name="timeout">Request timeout. Default is 40 seconds</param>
        /// <returns></returns>
        public virtual async Task<HttpResponseMessage> ExecuteHttpRequestWithRetryAsync(string uri, string method, object body, Action<HttpRequestMessage> modifyRequest = null, CancellationToken? cancelToken = null, string contentType = null, TimeSpan? timeout = null)
        {
            // The loop allows RetryCount + 1 attempts in all. For example, RetryCount = 2 gives
            // attempts at retryCount 0, 1 and 2, and the loop stops when the counter reaches 3.
            // Each retry waits RetryDelay first.
            int retryCount = 0;
            HttpRequestException lastException;

            do
            {
                try
                {
                    // Only HttpRequestException is retried. A timeout or cancellation from the
                    // token source surfaces as a TaskCanceledException, which escapes on the first
                    // attempt.
                    return await ExecuteHttpRequestAsync(uri, method, body, modifyRequest, cancelToken, contentType, timeout).ConfigureAwait(false);
                }
                catch (HttpRequestException ex)
                {
                    lastException = ex;
                    // A caller cancellation ends the retries at once. Even then the error is
                    // wrapped as InternalServerError, the same as when retries run out.
                    if (cancelToken?.IsCancellationRequested == true)
                    {
                        break;
                    }

                    // We should retry this connect problem.
                    retryCount++;

                    await Task.Delay(this.RetryDelay).ConfigureAwait(false);
                }
            } while (retryCount <= this.RetryCount);

            throw new RestResponseException(
                    new RestResponse(HttpStatusCode.InternalServerError, false),
                    lastException);
        }

        /// <summary>
        /// Build an HttpWebRequest for the specified URI, HTTP method and body.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="method">Http method</param>
        /// <param name="body">Http body</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <returns></returns>
        public async Task<HttpWebRequest> BuildRequestAsync(string uri, string method, object body, Action<HttpWebRequest> modifyRequest = null, string contentType = null)
        {
            HttpWebRequest request;
            // GET URIs longer than 2000 characters are sent as POST, with the method override
            // header set to GET. The query string moves into a JSON body as {"query": "..."}. The
            // URI must contain '?' here, otherwise splittedOp[1] is out of range. Any text after a
            // second '?' is dropped.
            if (method.ToUpper() == "GET" && uri.Length > MaxUriLength)
            {
                // For example, a 2500-character "entity?q=..." becomes a POST to "<server>/entity"
                // with body {"query":"q=..."}.
                string[] splittedOp = uri.Split('?');
                request = WebRequest.Create(AppendToURL(RestServerUrl, splittedOp[0])) as System.Net.HttpWebRequest;
                request.Method = "POST";
                request.Headers["X-HTTP-Method-Override"] = "GET";
                JObject newBody = new JObject();
                newBody.Add("query", splittedOp[1]);
                body = newBody.ToString();
            }
            else
            {
                request = WebRequest.Create(AppendToURL(RestServerUrl, uri)) as System.Net.HttpWebRequest;
                request.Method = method.ToUpper();
            }

            request.Headers["Authorization"] = AuthorizationHeader;
            request.Headers["Accept-Encoding"] = "deflate, gzip";
            request.ServerCertificateValidationCallback = OnServerCertificateValidationCallback;

            //Set max number of requests.
            var sp = request.ServicePoint;
            // These ServicePoint settings apply to every request sharing this endpoint, not just
            // this one.
            sp.UseNagleAlgorithm = false;
            sp.Expect100Continue = false;
            sp.SetTcpKeepAlive(false, 0, 0);
            sp.ConnectionLimit = 1000;

            if (AllowImpersonate)
            {
                request.Headers["AllowImpersonate"] = "Impersonate";
            }
            foreach (var header in _additionalHeaders.Values)
            {
                request.Headers[header.Key] = header.Value;
            }

            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Timeout = RestCallFallbackTimeout;

            // modifyRequest runs after the default headers and timeout are set, so it can override
            // them. It runs before the body is written, so it can still change headers.
            modifyRequest?.Invoke(request);

            // A body is written only for POST and PUT. A body given with GET or DELETE is silently
            // ignored, unless the body came from the long-GET rewrite, which changes the method to
            // POST.
            if (body != null)
            {
                if (request.Method == "POST" ||
                    request.Method == "PUT")
                {
                    using (var requestStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                    {
                        if (body is string)
                        {
                            var content = body as string;
                            if (content != null)
                            {
                                request.ContentType = contentType ?? "text/json";

                                using (StreamWriter writer = new StreamWriter(requestStream))
                                {
                                    await writer.WriteAsync(content).ConfigureAwait(false);
                                }

                                // The sent-byte count uses string length in characters, not
                                // encoded bytes, so non-ASCII text is undercounted.
                                Stats.AddSendByte(content.Length);
                            }
                        }
                        else if (body is byte[])
                        {
                            var content = body as byte[];
                            request.ContentType = contentType ?? "application/octet-stream";
                            await requestStream.WriteAsync(content, 0, content.Length).ConfigureAwait(false);
                            Stats.AddSendByte(content.Length);
                        }
                    }
                }
            }

            // The request URI length is counted as sent bytes on top of the body.
            Stats.AddSendByte(request.RequestUri.ToString().Length);
            return request;
        }

        /// <summary>
        /// Build an HttpWebRequest for the specified URI, HTTP method and body.
        /// </summary>
        /// <param name="uri">URI path that will be appended to the ServerUrl.</param>
        /// <param name="method">Http method</param>
        /// <param name="body">Http body</param>
        /// <param name="modifyRequest">Action used to modify the web request before it is sent.</param>
        /// <param name="contentType">Content-Type to be used when sending attachment</param>
        /// <returns></returns>
        public Task<HttpRequestMessage> BuildHttpRequestAsync(string uri, string method, object body, Action<HttpRequestMessage> modifyRequest = null, string contentType = null)
        {
            HttpRequestMessage request;

            // Same long-GET rewrite as BuildRequestAsync. It also needs a '?' in the URI, and it
            // keeps only the text between the first and second '?'.
            if (method.ToUpper() == "GET" && uri.Length > MaxUriLength)
            {
                string[] splittedOp = uri.Split('?');
                request = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, AppendToURL(RestServerUrl, splittedOp[0]));
                request.Headers.Add("X-HTTP-Method-Override", "GET");
                JObject newBody = new JObject();
                newBody.Add("query", splittedOp[1]);
                body = newBody.ToString();
            }
            else
            {
                request = new HttpRequestMessage(new System.Net.Http.HttpMethod(method), AppendToURL(RestServerUrl, uri));
            }

            // The Authorization header is skipped when null, so requests can go out
            // unauthenticated. The HttpWebRequest path assigns it unconditionally.
            if (AuthorizationHeader != null)
            {
                request.Headers.Add("Authorization", AuthorizationHeader);
            }

            if (SupportHttpCompression)
            {
                request.Headers.Add("Accept-Encoding", "deflate, gzip");
            }

            if (AllowImpersonate)
            {
                request.Headers.Add("AllowImpersonate", "Impersonate");
            }

            foreach (var header in _additionalHeaders.Values)
            {
                // Headers.Add throws if the same name was already added above, for example an
                // additional header named "Authorization" or "Accept-Encoding".
                request.Headers.Add(header.Key, header.Value);
            }

            modifyRequest?.Invoke(request);

            if (body != null)
            {
                if (request.Method == System.Net.Http.HttpMethod.Post ||
                    request.Method == System.Net.Http.HttpMethod.Put)
                {
                    if (body is string)
                    {
                        var content = body as string;
                        if (content != null)
                        {
                            request.Content = new StringContent(content, Encoding.UTF8, contentType ?? "text/json");

                            Stats.AddSendByte(content.Length);
                        }
                    }
                    else if (body is byte[])
                    {
                        var content = body as byte[];
                        request.Content = new ByteArrayContent(content);

                        if (contentType != null)
                        {
                            // ByteArrayContent sets no Content-Type. One is set only when
                            // contentType is given, unlike the HttpWebRequest path, which defaults
                            // to application/octet-stream.
                            request.Content.Headers.Remove("Content-Type");
                            request.Content.Headers.Add("Content-Type", contentType);
                        }

                        Stats.AddSendByte(content.Length);
                    }
                }
            }

            Stats.AddSendByte(request.RequestUri.ToString().Length);
            return Task.FromResult(request);
        }

        /* Streamer related methods. */

        /// <summary>
        /// Override this method if you want to change the default configuration of the streamer.
        /// </summary>
        public virtual void ConfigureStreamer()
        {

        }

        /// <summary>
        /// Override this method if you want to perform extra actions upon successfull connection to the streamer.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        public virtual Task OnConnectionTask(CancellationToken? cancellationToken = null)
        {
            return Task.CompletedTask;
        }

        /* Returns a configured HttpClient*/
        public virtual HttpClient BuildHttpClient()
        {
            var httpHandler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                ServerCertificateCustomValidationCallback = OnServerCertificateValidationCallback,
            };
            // The client's own Timeout is infinite because each request gets its own deadline from
            // PrepareRequestCancellationTokenSource. A finite client timeout here would cap the
            // per-call timeout argument.
            return new HttpClient(httpHandler)
            {
                Timeout = System.Threading.Timeout.InfiniteTimeSpan
            };
        }

        /// <summary>
        /// Send a HTTP request with HttpClient.
        /// </summary>
        /// <param name="httpRequest">The HTTP request to send</param>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        /// <param name="timeout">Request timeout. Default is 40 seconds</param>
        /// <returns></returns>
        public async Task<HttpResponseMessage> SendHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken? cancelToken = null, TimeSpan? timeout = null)
        {
            HttpClient client = null;
            HttpResponseMessage response = null;
            Exception exception = null;

            using (CancellationTokenSource cancellationTokenSource = PrepareRequestCancellationTokenSource(timeout, cancelToken))
            {
                try
                {
                    client = _poolHttpClient.GetObject();
                    // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                    // still unread when the client goes back to the pool. Streaming callers read
                    // the content after this method returns.
                    response = await client.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, cancellationTokenSource?.Token ?? CancellationToken.None).ConfigureAwait(false);
                    return response;
                }
                catch (Exception e)
                {
                    exception = e;
                    throw;
                }
                finally
                {
                    if (client != null)
                    {
                        // The client is returned in finally so a failed or cancelled send does not
                        // drain the pool.
                        _poolHttpClient.PutObject(client);
                    }

                    // Since RequestExecuted is also used for the REST streamer that uses web request, the RequestExecutedArgs is granular to support both. Most of the information
                    // will be missing when using the web request.
                    if (RequestExecuted != null)
                    {
                        var callstack = string.Empty;
                        if (GenerateCallStackInfo)
                        {
                            callstack = Environment.StackTrace;
                        }

                        var args = new RequestExecutedArgs(httpRequest, response, callstack, exception);
                        RequestExecuted(args);
                    }
                }
            }
        }

        /// <summary>
        /// Without a user callback, the certificate is accepted only when the chain has no policy
        /// errors. With a user callback, a null certificate is rejected and the callback decides
        /// otherwise. Any exception, including one thrown by the callback, rejects the certificate.
        /// </summary>
        protected bool OnServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            var result = false;
            try
            {
                if (this.CertificateValidationCallback != null)
                {
                    if (certificate != null)
                    {
                        // Wraps the certificate only when it is not already an X509Certificate2.
                        var cert = certificate as X509Certificate2 ?? new X509Certificate2(certificate);
                        result = this.CertificateValidationCallback(this.RestServerUrl, new CertificateValidationData(cert, chain, sslPolicyErrors));
                    }
                }
                else
                {
                    result = sslPolicyErrors == SslPolicyErrors.None;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Override this method to use a different HttpClientPool instance
        /// </summary>
        /// <param name="pool">The HttpClientPool instance to use. Ignored when null.</param>
        public virtual void OverrideHttpClientPool(HttpClientPool pool)
        {
            if (pool != null)
            {
                _poolHttpClient = pool;
            }
        }

        /// <summary>
        /// Start the REST streamer and subscribe to the event filter provided.
        /// </summary>
        /// <param name="cancelToken">Cancellation token to pass to the underlying CancellationTokenSource.</param>
        public virtual Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken)
        {
            return _restStreamer.StartStreamerAsync(cancelToken);
        }

        /// <summary>
        /// Stop the REST streamer.
        /// </summary>
        public virtual Task StopStreamerAsync()
        {
            return _restStreamer.StopStreamerAsync();
        }

        /// <summary>
        /// Clear the filter set for the streamer.
        /// </summary>
        public void ClearCurrentFilter()
        {
            _restStreamer.ClearCurrentFilter();
        }

        /// <summary>
        /// Set the streamer event filter.
        /// </summary>
        /// <param name="filter">The event filter to set.</param>
        public virtual Task<Guid> SetStreamerFilterAsync(EventFilter filter)
        {
            return _restStreamer.SetStreamerFilterAsync(filter);
        }

        /// <summary>
        /// Add additional filter to the streamer.
        /// </summary>
        /// <param name="filter">The event filter to add.</param>
        public virtual Task<Guid> AddToStreamerFilterAsync(EventFilter filter)
        {
            return _restStreamer.AddToStreamerFilterAsync(filter);
        }

        /// <summary>
        /// Remove additional filter to the streamer.
        /// </summary>
        /// <param name="filterIds">The event filter ids to remove.</param>
        public virtual Task RemoveFromStreamerFilterAsync(IEnumerable<Guid> filterIds)
        {
            return _restStreamer.RemoveFromStreamerFilterAsync(filterIds);
        }

        /// <summary>
        /// Send request response to the REST layer.
        /// </summary>
        /// <param name="id">Request id to respond to.</param>
        /// <param name="response">Json serialized response.</param>
        public virtual Task SendRequestResponseAsync(Guid id, string response)
        {
            return _restStreamer.SendRequestResponseAsync(id, response);
        }

        /// <summary>
        /// Forwards to the streamer to extend the response deadline of a pending request. The unit
        /// of timeout is set by the streamer.
        /// </summary>
        public virtual Task IncreaseDelayRequestResponseAsync(Guid id, int timeout)
        {
            return _restStreamer.IncreaseDelayRequestResponseAsync(id, timeout);
        }

        /// <summary>
        /// Tells the polling layer to start fetching data for the specified custom reports.
        /// </summary>
        /// <param name="customReportIds">The custom report ids to start polling.</param>
        public virtual Task SetReportFilterAsync(List<Guid> customReportIds)
        {
            return _restStreamer.SetReportFilterAsync(customReportIds);
        }

        /// <summary>
        /// Send Query Result to Rest layer
        /// </summary>
        /// <param name="result">Query Result</param>
        public virtual Task SendQueryResultAsync(JObject result)
        {
            return _restStreamer.SendQueryResultAsync(result);
        }

        /// <summary>
        /// Send Query Completed to Rest layer
        /// </summary>
        /// <param name="result">Query Result</param>
        public virtual Task SendQueryCompletedAsync(JObject result)
        {
            return _restStreamer.SendQueryCompletedAsync(result);
        }

        /// <summary>
        /// Add a debug command request to request debug data from the service.
        /// </summary>
        /// <param name="group">The group name</param>
        /// <param name="method">The method name</param>
        /// <param name="param1">Optional param 1 of the method.</param>
        /// <param name="param2">Optional param 2 of the method.</param>
        /// <param name="param3">Optional param 3 of the method.</param>
        /// <returns></returns>
        public virtual Task AddConsoleDebugCommand(string group, string method, string param1 = "", string param2 = "", string param3 = "")
        {
            return _restStreamer.AddConsoleDebugCommand(group, method, param1, param2, param3);
        }

        /// <summary>
        /// Return the SignalR ID for this connection.
        /// </summary>
        /// <returns>The SignalR ID.</returns>
        public Task<Guid> GetApplicationId()
        {
            return _restStreamer.GetApplicationId();
        }

        /// <summary>
        /// Wrapper around the streamer InvokeAsync to be able to override it.
        /// </summary>
        /// <typeparam name="T">Type of the return value of the hub or method invoked.</typeparam>
        /// <param name="method">The method to invoke.</param>
        /// <param name="args">The arguments.</param>
        public virtual Task<T> StreamerInvokeAsync<T>(string method, params object[] args)
        {
            return _restStreamer.StreamerInvokeAsync<T>(method, args);
        }

        /// <summary>
        /// Wrapper around the streamer InvokeAsync to be able to override it.
        /// </summary>
        /// <param name="method">The method to invoke.</param>
        /// <param name="args">The arguments.</param>
        public virtual Task StreamerInvokeAsync(string method, params object[] args)
        {
            return _restStreamer.StreamerInvokeAsync(method, args);
        }

        public virtual Task UnsafeSignalRInvokeAsync(string method, params object[] args)
        {
            return _restStreamer.UnsafeStreamerInvokeAsync(method, args);
        }
        
        public virtual Task<bool> ScheduleReconnectionAsync()
        {
            return _restStreamer.ScheduleReconnectionAsync();
        }

        /* Event Handlers */
        private void Streamer_ConsoleCommandRequestReceived(Guid id, string group, string method, string param1, string param2, string param3)
        {
            ConsoleCommandRequestReceived?.Invoke(id, group, method, param1, param2, param3);
        }

        private void Streamer_RequestReceived(Guid id, JObject request, Guid user, Guid application)
        {
            RequestReceived?.Invoke(id, request, user, application);
        }

        private void Streamer_QueryReceived(JObject obj)
        {
            QueryReceived?.Invoke(obj);
        }

        private void Streamer_EventReceived(JObject obj)
        {
            EventReceived?.Invoke(obj);
        }

        private void Streamer_EntityAdded(Guid id, string entityType)
        {
            EntityAdded?.Invoke(id, entityType);
        }

        private void Streamer_EntityRemoved(Guid id, string entityType)
        {
            EntityRemoved?.Invoke(id, entityType);
        }

        private void Streamer_EntityInvalidated(Guid id, string entityType, uint flags)
        {
            EntityInvalidated?.Invoke(id, entityType, flags);
        }

        private void Streamer_StreamerStateChanged(StreamerBase.ConnectionState state)
        {
            SignalRStateChanged?.Invoke(state);
        }

        /// <summary>
        /// Remove all reference to the streamer.
        /// </summary>
        private void RemoveReferenceFromStreamer()
        {
            if (_restStreamer != null)
            {
                _restStreamer.StreamerStateChanged -= Streamer_StreamerStateChanged;
                _restStreamer.EntityInvalidated -= Streamer_EntityInvalidated;
                _restStreamer.EntityRemoved -= Streamer_EntityRemoved;
                _restStreamer.EntityAdded -= Streamer_EntityAdded;
                _restStreamer.EventReceived -= Streamer_EventReceived;
                _restStreamer.QueryReceived -= Streamer_QueryReceived;
                _restStreamer.RequestReceived -= Streamer_RequestReceived;
                _restStreamer.ConsoleCommandRequestReceived -= Streamer_ConsoleCommandRequestReceived;
            }
        }

        private string AppendToURL(string baseURL, params string[] segments)
        {
            var normalized = string.Join("/", segments.Select(s => s.Trim('/')));

            if (baseURL.EndsWith("https://") || baseURL.EndsWith("http://"))
                return $"{baseURL}{normalized}";
            else
                return string.Join("/", baseURL.TrimEnd('/'), normalized);
        }

        private async Task<HttpWebResponse> ExecuteWebRequestAsync(string uri, string method, object body, Action<HttpWebRequest> modifyRequest = null, CancellationToken? cancelToken = null, string contentType = null)
        {
            WebResponse response;
            try
            {
                HttpWebRequest request = await BuildRequestAsync(uri, method, body, modifyRequest, contentType).ConfigureAwait(false);

                // Unlike the HttpClient path, this handler runs before the response exists, so the
                // args carry only the request.
                if (RequestExecuted != null)
                {
                    var callstack = string.Empty;
                    if (GenerateCallStackInfo)
                    {
                        callstack = Environment.StackTrace;
                    }

                    var args = new RequestExecutedArgs(request, callstack, null);
                    RequestExecuted(args);
                }

                return cancelToken.HasValue
                    ? await request.GetResponseAsync(cancelToken.Value).ConfigureAwait(false)
                    : (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false);
            }
            catch (WebException ex)
            {
                // An HTTP error status comes back as a WebException that still carries the
                // server's response. That response is returned as a normal result, so error codes
                // reach RestResponse instead of the retry loop. Only failures without a response
                // are rethrown.
                response = ex.Response;
                var httpRestResponse = response as HttpWebResponse;
                if (httpRestResponse != null)
                {
                    return httpRestResponse;
                }

                throw;
            }
            catch (AggregateException ex)
            {
                // Unwraps the same case when the WebException arrives inside an
                // AggregateException.
                var inner = ex.InnerException;
                if (inner is WebException webEx)
                {
                    response = webEx.Response;
                    var httpRestResponse = response as HttpWebResponse;
                    if (httpRestResponse != null)
                    {
                        return httpRestResponse;
                    }

                    throw inner;
                }

                throw;
            }
        }

        private async Task<HttpResponseMessage> ExecuteHttpRequestAsync(string uri, string method, object body, Action<HttpRequestMessage> modifyRequest = null,
            CancellationToken? cancelToken = null, string contentType = null, TimeSpan? timeout = null)
        {
            var httpRequest = await BuildHttpRequestAsync(uri, method, body, modifyRequest, contentType).ConfigureAwait(false);
            return await SendHttpRequestAsync(httpRequest, cancelToken, timeout);
        }

        /// <summary>
        /// Builds the token source that bounds one HttpClient send. A null timeout means the 40
        /// second default. InfiniteTimeSpan adds no deadline. With a cancellable caller token the
        /// result is a linked source, so either the caller or the deadline cancels the send.
        /// Returns null only when nothing can cancel the send, and the caller then passes
        /// CancellationToken.None.
        /// </summary>
        private CancellationTokenSource PrepareRequestCancellationTokenSource(TimeSpan? timeout, CancellationToken? cancellationToken)
        {
            if (timeout == null)
            {
                timeout = HttpClientDefaultTimeout;
            }

            // InfiniteTimeSpan is the only value treated as no deadline. Any other value is passed
            // to CancelAfter or the constructor, and those throw for negative spans other than
            // InfiniteTimeSpan.
            var timeoutSet = (timeout != System.Threading.Timeout.InfiniteTimeSpan);
            if (cancellationToken?.CanBeCanceled == true)
            {
                var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken.Value);
                if (timeoutSet)
                {
                    linkedToken.CancelAfter(timeout.Value);
                }
                return linkedToken;
            }
            else if (timeoutSet)
            {
                return new CancellationTokenSource(timeout.Value);
            }
            return null;
        }
    }
}
