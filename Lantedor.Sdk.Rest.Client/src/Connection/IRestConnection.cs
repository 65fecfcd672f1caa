/*
 * Defines the contract for a disposable connection to a REST server. It covers configuration such
 * as URL setup, authorization, extra headers and retry settings, along with ways to build and
 * execute requests. It also covers a streamer that reports entity, event, query and request
 * notifications through events. Request execution comes in two parallel families, one built on
 * HttpWebRequest and one on HttpRequestMessage, each with a build step, a plain execute and a
 * with-retry execute. On the streamer side, start, stop and invoke calls sit beside filter members
 * that return Guids and take Guids back for removal.
 */
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Inherits IDisposable yet also declares DisposeAsync, so implementations offer both a
    /// synchronous and an awaitable teardown.
    /// </summary>
    public interface IRestConnection : System.IDisposable
    {
        /// <summary>
        /// Keyed by string, with each value a header key/value pair; the interface exposes it
        /// read-only, and AddAdditionalHeader is its adding method.
        /// </summary>
        ReadOnlyDictionary<string, System.Collections.Generic.KeyValuePair<string, string>> AdditionalHeaders { get; }
        bool AllowImpersonate { get; set; }
        string AppName { get; set; }
        string AuthorizationHeader { get; set; }
        System.Func<string, CertificateValidationData, bool> CertificateValidationCallback { get; set; }
        ConnectionStats ConnectionStats { get; }
        EventFilter CurrentEventFilter { get; }
        string EntitiesStreamHubName { get; set; }
        string RestServerUrl { get; }
        /// <summary>
        /// Unsigned, so a negative retry count cannot be assigned; zero is the lowest value.
        /// </summary>
        uint RetryCount { get; set; }
        System.TimeSpan RetryDelay { get; set; }
        ConnectionStats Stats { get; }
        Lantedor.Sdk.Rest.Client.Connection.Streamers.StreamerBase Streamer { get; }
        string StreamerConnectionId { get; }
        Lantedor.Sdk.Rest.Client.Connection.Streamers.StreamerBase.ConnectionState StreamerConnectionState { get; }
        bool StreamerStarted { get; }
        bool OptimizeTransactions { get; }
        bool GenerateCallStackInfo { get; set; }

        event System.Action<System.Guid, string, string, string, string, string> ConsoleCommandRequestReceived;

        event System.Action<System.Guid, string> EntityAdded;

        event System.Action<System.Guid, string, uint> EntityInvalidated;

        event System.Action<System.Guid, string> EntityRemoved;

        event System.Action<Newtonsoft.Json.Linq.JObject> EventReceived;

        event System.Action<Client.Args.RequestExecutedArgs> RequestExecuted;

        event System.Action<Newtonsoft.Json.Linq.JObject> QueryReceived;

        event System.Action<System.Guid, Newtonsoft.Json.Linq.JObject, System.Guid, System.Guid> RequestReceived;

        event System.Action<Lantedor.Sdk.Rest.Client.Connection.Streamers.StreamerBase.ConnectionState> SignalRStateChanged;

        event System.EventHandler UnauthorizedAccess;

        /// <summary>
        /// normalize defaults to true, so callers passing only a key and value run with normalize
        /// set to true.
        /// </summary>
        void AddAdditionalHeader(string headerKey, string headerValue, bool normalize = true);
        /// <summary>
        /// The three optional parameters default to empty strings rather than null, so omitted ones
        /// are passed as "".
        /// </summary>
        System.Threading.Tasks.Task AddConsoleDebugCommand(string group, string method, string param1 = "", string param2 = "", string param3 = "");
        /// <summary>
        /// Add and Set both return a Guid, while RemoveFromStreamerFilterAsync takes a sequence of
        /// Guids, so several ids can be removed in one call.
        /// </summary>
        System.Threading.Tasks.Task<System.Guid> AddToStreamerFilterAsync(EventFilter filter);
        System.Threading.Tasks.Task<System.Net.HttpWebRequest> BuildRequestAsync(string uri, string method, object body, System.Action<System.Net.HttpWebRequest> modifyRequest = null, string contentType = null);
        System.Threading.Tasks.Task<System.Net.Http.HttpRequestMessage> BuildHttpRequestAsync(string uri, string method, object body, System.Action<System.Net.Http.HttpRequestMessage> modifyRequest = null, string contentType = null);
        /// <summary>
        /// Defaults to StreamerType.SignalR, an enum nested in the RestConnection class.
        /// </summary>
        void BuildStreamer(RestConnection.StreamerType streamerType = RestConnection.StreamerType.SignalR);
        void ClearCurrentFilter();
        void ConfigureStreamer();
        Client.Interfaces.IRestTransaction CreateTransaction();
        System.Threading.Tasks.Task DisposeAsync();
        /// <summary>
        /// With only a URI this overload is chosen and the verb is GET; a bare null fourth argument
        /// fits both this and the next overload, so the compiler reports an ambiguity unless it is
        /// cast or passed by name.
        /// </summary>
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, System.Threading.CancellationToken? cancelToken = null, string contentType = null);
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> ExecuteRequestAsync(string uri, string verb, string body, System.Action<System.Net.HttpWebRequest> modifyRequest, System.Threading.CancellationToken? cancelToken = null, string contentType = null);
        /// <summary>
        /// Takes the body as object, unlike the string body of ExecuteRequestAsync, and returns the
        /// raw WebResponse instead of an IRestResponse.
        /// </summary>
        System.Threading.Tasks.Task<System.Net.WebResponse> ExecuteWebRequestWithRetryAsync(string uri, string method, object body, System.Action<System.Net.HttpWebRequest> modifyRequest = null, System.Threading.CancellationToken? cancelToken = null, string contentType = null);
        /// <summary>
        /// The HttpRequestMessage path adds an optional timeout that the HttpWebRequest overloads
        /// lack.
        /// </summary>
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> ExecuteHttpRequestAsync(string uri, string verb, string body, System.Action<System.Net.Http.HttpRequestMessage> modifyRequest, System.Threading.CancellationToken? cancelToken = null, string contentType = null, System.TimeSpan? timeout = null);
        System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> ExecuteHttpRequestWithRetryAsync(string uri, string method, object body, System.Action<System.Net.Http.HttpRequestMessage> modifyRequest = null, System.Threading.CancellationToken? cancelToken = null, string contentType = null, System.TimeSpan? timeout = null);
        System.Threading.Tasks.Task<System.Guid> GetApplicationId();
        /// <summary>
        /// Between this overload and the next, a bare null for modifyRequest fits both Action
        /// types, so it must be cast; the overload without modifyRequest avoids that.
        /// </summary>
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, System.Action<System.Net.HttpWebRequest> modifyRequest, System.Func<Newtonsoft.Json.Linq.JObject, System.Threading.Tasks.Task> callback, System.Threading.CancellationToken? cancelToken = null);
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, System.Action<System.Net.Http.HttpRequestMessage> modifyRequest, System.Func<Newtonsoft.Json.Linq.JObject, System.Threading.Tasks.Task> callback, System.Threading.CancellationToken? cancelToken = null, System.TimeSpan? timeout = null);
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> GetStreamedJsonAsync(string uri, string verb, string body, System.Func<Newtonsoft.Json.Linq.JObject, System.Threading.Tasks.Task> callback, System.Threading.CancellationToken? cancelToken = null);
        System.Threading.Tasks.Task IncreaseDelayRequestResponseAsync(System.Guid id, int timeout);
        System.Threading.Tasks.Task OnConnectionTask(System.Threading.CancellationToken? cancellationToken = null);
        System.Threading.Tasks.Task RemoveFromStreamerFilterAsync(System.Collections.Generic.IEnumerable<System.Guid> filterIds);
        System.Threading.Tasks.Task<bool> ScheduleReconnectionAsync();
        System.Threading.Tasks.Task SendQueryCompletedAsync(Newtonsoft.Json.Linq.JObject result);
        System.Threading.Tasks.Task SendQueryResultAsync(Newtonsoft.Json.Linq.JObject result);
        System.Threading.Tasks.Task SendRequestResponseAsync(System.Guid id, string response);
        void SetImpersonatedApp(string serviceCredential, System.Guid app);
        System.Threading.Tasks.Task SetReportFilterAsync(System.Collections.Generic.List<System.Guid> customReportIds);
        System.Threading.Tasks.Task<System.Guid> SetStreamerFilterAsync(EventFilter filter);
        /// <summary>
        /// Two setup forms: a URL with an authorization token, or a URL with username and password.
        /// </summary>
        void SetupConnection(string url, string authorizationToken);
        void SetupConnection(string url, string username, string password);
        /// <summary>
        /// Unlike the request methods, the token here is not nullable, so a caller must pass one,
        /// for example CancellationToken.None.
        /// </summary>
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> StartStreamerAsync(System.Threading.CancellationToken cancelToken);
        System.Threading.Tasks.Task StopStreamerAsync();
        System.Threading.Tasks.Task StreamerInvokeAsync(string method, params object[] args);
        /// <summary>
        /// The generic form returns the invoked method's result typed as T; args is a params array,
        /// so arguments are listed directly.
        /// </summary>
        System.Threading.Tasks.Task<T> StreamerInvokeAsync<T>(string method, params object[] args);
        System.Threading.Tasks.Task UnsafeSignalRInvokeAsync(string method, params object[] args);
        System.Threading.Tasks.Task<Client.Interfaces.IRestResponse> WaitForRestReadyAsync(System.Threading.CancellationToken cancelToken);
        /// <summary>
        /// Sends an already built HttpRequestMessage, such as one returned by
        /// BuildHttpRequestAsync, with the same optional token and timeout as
        /// ExecuteHttpRequestAsync.
        /// </summary>
        System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendHttpRequestAsync(System.Net.Http.HttpRequestMessage httpRequestMessage, System.Threading.CancellationToken? cancelToken = null, System.TimeSpan? timeout = null);
    }
}
