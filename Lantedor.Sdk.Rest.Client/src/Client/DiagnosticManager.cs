using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client
{
    /// <summary>
    /// DiagnosticManager
    /// </summary>
    public class DiagnosticManager : IDiagnosticManager
    {
        private ISecurityCenterClient _client;
        private Dictionary<string, ConsoleCommandHandler> _handlers = new Dictionary<string, ConsoleCommandHandler>();
        private Dictionary<string, AsyncConsoleCommandHandler> _asyncHandlers = new Dictionary<string, AsyncConsoleCommandHandler>();
        private Dictionary<string, bool> _enabledLevel = new Dictionary<string, bool>();

        private bool _stackTraceDebugging = false;
        /// <summary>
        /// Get true / set true if the diagnostic manager is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// DiagnosticReceivedEventHandler
        /// </summary>
        public class DiagnosticEventArgs : EventArgs
        {
            /// <summary>
            /// A tracer id that can be sent to reference the caller
            /// </summary>
            public const string UnknownDiagnosticTracerId = "Unknown";
            /// <summary>
            /// Get log severity
            /// </summary>
            public string LogSeverity { get; }

            /// <summary>
            /// Get name
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// Get log message
            /// </summary>
            public string Message { get; }
            /// <summary>
            /// Get message details
            /// </summary>
            public string Details { get; }
            /// <summary>
            /// Gets the tracer id if it is available
            /// </summary>
            public string TracerID { get; }

            /// <summary>
            /// DiagnosticEventArgs ctor
            /// </summary>
            /// <param name="tracerId"></param>
            /// <param name="logSeverity"></param>
            /// <param name="name"></param>
            /// <param name="message"></param>
            /// <param name="details"></param>
            public DiagnosticEventArgs(string tracerId, string logSeverity, string name, string message, string details)
            {
                TracerID = tracerId;
                LogSeverity = logSeverity;
                Name = name;
                Message = message;
                Details = details;
            }
        }
        /// <summary>
        /// DiagnosticReceived event. SubScribe this event to get trace when enabled using
        /// SetTraceEnabled(bool enable) on the SystemConfiguration.
        /// </summary>
        public event EventHandler<DiagnosticEventArgs> DiagnosticReceived;


        /// <summary>
        /// ISecurityCenterClient client
        /// </summary>
        /// <param name="client"></param>
        internal DiagnosticManager(ISecurityCenterClient client)
        {
            ConsoleCommandDefaultAnswerEnabled = true;
            _client = client;
            // Seeds every known trace level as enabled. EnableTraceLevel can change these entries
            // but never adds new ones.
            _enabledLevel.Add("Debug", true);
            _enabledLevel.Add("Error", true);
            _enabledLevel.Add("Fatal", true);
            _enabledLevel.Add("Information", true);
            _enabledLevel.Add("Performance", true);
            _enabledLevel.Add("Warning", true);
        }

        /// <summary>
        /// Execute debug comand handler
        /// </summary>
        /// <param name="group"></param>
        /// <param name="method"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <returns></returns>
        public delegate string ConsoleCommandHandler(string group, string method, string param1, string param2, string param3);

        /// <summary>
        /// Execute debug async comand handler
        /// </summary>
        /// <param name="group"></param>
        /// <param name="method"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <returns></returns>
        public delegate Task<string> AsyncConsoleCommandHandler(string group, string method, string param1, string param2, string param3);


        /// <summary>
        /// Register a stand alone connection
        /// </summary>
        /// <param name="conn"></param>
        internal void RegisterStandAloneConnection(RestConnection conn)
        {
            conn.RequestExecuted += Rest_CommandExecuted;
        }


        /// <summary>
        /// When a new main connection is created, need to update what it depends on.
        /// </summary>
        internal void NewMainConnectionCreated()
        {
            // Subscribes to the new connection's console command requests. Each call adds another
            // subscription, so calling this twice for the same connection would handle every
            // request twice.
            if (_client.Rest != null)
            {
                _client.Rest.ConsoleCommandRequestReceived += Rest_ConsoleCommandRequestReceived;
                // A newly created main connection gets the current stack-trace setting, so a value
                // set before the connection existed still applies.
                _client.Rest.GenerateCallStackInfo = _stackTraceDebugging;
            }
        }

        /// <summary>
        /// Get connection stats
        /// </summary>
        public ConnectionStats ConnectionStats
        {
            get
            {
                // With no main connection, this returns a fresh empty stats object instead of
                // null.
                return _client.Rest != null ? _client.Rest.ConnectionStats : new ConnectionStats();
            }
        }

        /// <summary>
        /// Gets if console command requests can be answered using the default
        /// ConsoleCommandRequestReceived event. Default is true 
        /// </summary>
        public bool ConsoleCommandDefaultAnswerEnabled { get; set; }

        /// <summary>
        /// Set to enable / disable stack trace debugging (call stack traces)
        /// </summary>
        public bool EnableStackTraceDebugging
        {
            get
            {
                return _stackTraceDebugging;
            }

            set
            {
                _stackTraceDebugging = value;
                if (_client.Rest != null)
                {
                    // Passed through to the live connection right away; if there is none yet,
                    // NewMainConnectionCreated applies the stored value later.
                    _client.Rest.GenerateCallStackInfo = value;
                }
            }
        }

        /// <summary>
        /// The event is raised when a show command line message / controller console command is executed on the server
        /// </summary>
        public event Action<ConsoleCommandRequestReceivedArgs> ConsoleCommandRequestReceived;

        private void Rest_CommandExecuted(RequestExecutedArgs requestExecutedArgs)
        {
            try
            {
                if (_stackTraceDebugging)
                {
                    // One of Request or HttpRequestMessage is expected to be set; if both are null
                    // this throws, and the catch below only writes the exception to the console.
                    Uri uri = requestExecutedArgs.Request != null ? requestExecutedArgs.Request.RequestUri : requestExecutedArgs.HttpRequestMessage.RequestUri;
                    string method = requestExecutedArgs.Request != null ? requestExecutedArgs.Request.Method : requestExecutedArgs.HttpRequestMessage.Method.Method;
                    // Requests to the trace endpoint are skipped because SendTraceAsync posts to
                    // "/v2/Traces" itself; without this check each trace post would raise another
                    // trace post.
                    if (!uri.AbsoluteUri.Contains("/v2/Traces")) //Do not send traces as this function sends a trace itself
                        SendTraceAsync("Debug", _client.DebugAppName, $"{method} {uri}", requestExecutedArgs.Exception).FireAndForget();
                }

                RequestExecuted?.Invoke(this, requestExecutedArgs);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Answers a console command from the server: a registered handler goes first, otherwise
        /// the default answer and then the event.
        /// </summary>
        private void Rest_ConsoleCommandRequestReceived(Guid requestId, string group, string method, string param1, string param2, string param3)
        {
            try
            {
                string msg = $"{group} {method}";
                if (Enabled)
                {
                    // A handler is found by "group method", the same key format that
                    // AddConsoleDebugCommandAsync builds. Sync handlers are checked first, so a
                    // key registered in both dictionaries always goes to the sync handler.
                    _handlers.TryGetValue(msg, out ConsoleCommandHandler handler);
                    if (handler != null)
                    {
                        var response = handler(group, method, param1, param2, param3);
                        // A handler that returns null sends no response for this request, and
                        // neither the default "OK" nor the ConsoleCommandRequestReceived event is
                        // raised.
                        if (response != null)
                            _client.Rest?.SendRequestResponseAsync(requestId, response).FireAndForget();
                        return;
                    }

                    _asyncHandlers.TryGetValue(msg, out AsyncConsoleCommandHandler asyncHandler);
                    if (asyncHandler != null)
                    {
                        // Blocks the calling thread until the async handler completes. An
                        // exception from the handler arrives wrapped in an AggregateException and
                        // is sent back through the catch below.
                        var response = asyncHandler(group, method, param1, param2, param3).Result;
                        if (response != null)
                            _client.Rest?.SendRequestResponseAsync(requestId, response).FireAndForget();
                        return;
                    }
                }

                // Reached when the manager is disabled or no handler matches. The default "OK" is
                // sent before subscribers are notified, so a subscriber that sends its own answer
                // sends a second response for the same request id.
                if (ConsoleCommandDefaultAnswerEnabled)
                    _client.Rest?.SendRequestResponseAsync(requestId, "OK").FireAndForget();

                ConsoleCommandRequestReceived?.Invoke(new ConsoleCommandRequestReceivedArgs(requestId, group, method, param1, param2, param3));

            }
            catch (Exception ex)
            {
                // Any failure, whether in a handler or in an event subscriber, is returned to the
                // server as the request's response text.
                _client.Rest?.SendRequestResponseAsync(requestId, ex.ToString()).FireAndForget();
            }
        }

        /// <summary>
        /// Turn trace level on or off
        /// </summary>
        /// <param name="level"></param>
        /// <param name="enable"></param>
        public virtual void EnableTraceLevel(string level, bool enable)
        {
            // Only the six levels seeded in the constructor can be toggled; unknown level names
            // are ignored rather than added.
            if (_enabledLevel.ContainsKey(level))
            {
                _enabledLevel[level] = enable;
            }
        }

        /// <summary>
        /// A level turned off through EnableTraceLevel is dropped; unknown levels still pass.
        /// </summary>
        private bool IsTraceLevelDisabled(string level)
        {
            return level != null && _enabledLevel.TryGetValue(level, out bool levelEnabled) && !levelEnabled;
        }

        /// <inheritdoc />
        public virtual Task SendTraceAsync(string tracerId, string level, string name, string message, Exception ex, bool printStack = true)
        {
            if (IsTraceLevelDisabled(level))
                return Task.CompletedTask;

            // For an enabled level the raw message and exception are written to the console here,
            // and then again in formatted form by TraceLocal through the overload below.
            System.Console.WriteLine(message + ":");
            System.Console.WriteLine(ex);
            FormatOutputData(message, ex, printStack, out var resultMessage, out var details);
            return SendTraceAsync(tracerId, level, name, resultMessage, details);
        }

        /// <inheritdoc />
        public virtual Task SendTraceAsync(string level, string name, string message, Exception ex, bool printStack = true)
        {
            return SendTraceAsync(DiagnosticEventArgs.UnknownDiagnosticTracerId, level, name, message, ex, printStack);
        }

        /// <inheritdoc />
        public virtual Task SendTraceAsync(string level, string name, string message, string details)
        {
            return SendTraceAsync(DiagnosticEventArgs.UnknownDiagnosticTracerId, level, name, message, details);
        }

        /// <inheritdoc />
        public virtual async Task SendTraceAsync(string tracerId, string level, string name, string message, string details)
        {
            if (IsTraceLevelDisabled(level))
                return;

            // For an enabled level the local trace always runs, even when the manager is disabled or not logged on;
            // only the post to the server depends on Enabled and the logon state.
            TraceLocal(tracerId, level, name, message, details);

            if (!Enabled)
                return;

            // Traces are posted only when a main connection exists and the client is logged on;
            // otherwise they stay local.
            if (_client.Rest != null && _client.IsLoggedOn)
            {
                try
                {
                    JObject body = new()
                    {
                        { "Level", level },
                        { "Name", name },
                        { "Message", message },
                        { "Details", details == null ? "" : details }
                    };

                    // Errors from the post are swallowed, so a failed trace upload never reaches
                    // the caller.
                    await _client.Rest.ExecuteRequestAsync("/v2/Traces", "POST", body.ToString()).ConfigureAwait(false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Print on the local (standalone) application console.
        /// </summary>
        public void TraceLocal(string tracerId, string level, string name, string message, string details)
        {
            // Only the message is trimmed. Trim('\n').Trim('\r') removes a trailing "\n" and then
            // "\r", so "text\r\n" keeps its "\r" because the '\n' pass stops at it first. A null
            // message throws here before DiagnosticReceived is raised.
            System.Console.WriteLine(message.Trim('\n').Trim('\r') + ":" + details);
            DiagnosticReceived?.Invoke(this, new(tracerId, level, name, message, details));
        }

        /// <summary>
        /// Print on the local (standalone) application console.
        /// </summary>
        public void TraceLocal(string level, string name, string message, Exception ex, bool printStack = true)
        {
            FormatOutputData(message, ex, printStack, out var resultMessage, out var details);
            TraceLocal(DiagnosticEventArgs.UnknownDiagnosticTracerId, level, name, resultMessage, details);
        }

        /// <summary>
        /// Print on the local (standalone) application console.
        /// </summary>
        public void TraceLocal(string level, string name, string message, string details)
        {
            TraceLocal(DiagnosticEventArgs.UnknownDiagnosticTracerId, level, name, message, details);
        }

        /// <summary>
        /// Add a debug command
        /// </summary>
        /// <returns></returns>
        public virtual Task AddConsoleDebugCommandAsync(ConsoleCommandHandler handler, string group, string method, string param1 = "", string param2 = "", string param3 = "")
        {
            string msg = group + " " + method;
            // A repeated registration replaces the earlier handler. The lock guards only this
            // write; the lookup in Rest_ConsoleCommandRequestReceived reads without it.
            lock (_handlers)
            {
                if (_handlers.ContainsKey(msg))
                    _handlers.Remove(msg);
                _handlers.Add(msg, handler);
            }

            // Requires an existing main connection; the handler is already stored locally before
            // the server registration is attempted.
            return _client.Rest!.AddConsoleDebugCommand(group, method, param1, param2, param3);
        }

        /// <summary>
        /// Add a debug async command
        /// </summary>
        /// <returns></returns>
        public virtual Task AddConsoleDebugAsyncCommandAsync(AsyncConsoleCommandHandler handler, string group, string method, string param1 = "", string param2 = "", string param3 = "")
        {
            string msg = group + " " + method;
            lock (_asyncHandlers)
            {
                if (_asyncHandlers.ContainsKey(msg))
                    _asyncHandlers.Remove(msg);
                _asyncHandlers.Add(msg, handler);
            }

            // Requires an existing main connection, in the same way as the sync registration.
            return _client.Rest!.AddConsoleDebugCommand(group, method, param1, param2, param3);
        }

        /// <summary>
        /// Execute debug command on a remote server.
        ///
        /// Command example: Warehouse / ChannelBank
        /// Command on Expo Server relative to the Warehouse - DumpCallStack
        /// logger = Warehouse
        /// method = DumpCallStack
        /// param = ChannelBank
        /// Only application id can be used to identify receiver.        
        /// </summary>
        public virtual async Task<string> ExecuteDebugCommand(string logger, string method, params string[] param)
        {
            JObject body = new JObject()
            {
                {"logger", logger },
                {"command", method }
            };

            JArray parameters = new JArray();
            // A null params array is sent as an empty parameters list.
            if (param != null)
            {
                // Each argument is sent as a string parameter named by its position, e.g.
                // ("a","b") gives param0/index 0 and param1/index 1.
                for (int i = 0; i < param.Length; ++i)
                {
                    JObject zeParam = new JObject()
                    {
                        { "index", i },
                        { "name", $"param{i}" },
                        { "type", "System.String" },
                        { "value", param[i] },
                    };

                    parameters.Add(zeParam);
                }
            }

            body.Add("parameters", parameters);

            IRestResponse response = await _client.Rest!.ExecuteRequestAsync("/v2/DebugCommand", "POST", body.ToString()).ConfigureAwait(false);
            return response.GetFieldFromResponse<string>("result");
        }

        /// <summary>
        /// Holds informations about a service domain
        /// </summary>
        public class ServiceDomain
        {
            /// <summary>
            /// Get the service domain Id
            /// </summary>
            public string ServiceDomainId { get; private set; }

            /// <summary>
            /// Get the process Id of the service domain
            /// </summary>
            public int ProcessId { get; private set; }

            /// <summary>
            /// Gets the loading strategy of the service domain
            /// </summary>
            public string LoadingStrategy { get; private set; }

            /// <summary>
            /// Constructor for ServiceDomain holds information about a service domain
            /// </summary>
            /// <param name="serviceDomainId">Service domain id</param>
            /// <param name="processId">Process id</param>
            /// <param name="loadingStrategy">Loading strategy</param>
            public ServiceDomain(string serviceDomainId, int processId, string loadingStrategy)
            {
                ServiceDomainId = serviceDomainId;
                ProcessId = processId;
                LoadingStrategy = loadingStrategy;
            }
        }

        /// <summary>
        /// Get the list of service domains on the server.
        /// </summary>
        /// <returns>The list of service domains</returns>
        public virtual async Task<List<ServiceDomain>> GetServiceDomainsAsync()
        {
            List<ServiceDomain> result = new();
            var response = await _client.Rest!.ExecuteRequestAsync("/v2/ServiceDomains", "GET").ConfigureAwait(false);
            var serviceDomains = response.GetArray();
            foreach (var domain in serviceDomains)
            {
                string domainId = domain.SelectStringToken("ServiceDomainId");
                int? processId = domain.SelectIntToken("ProcessId");
                string loadingStrategy = domain.SelectStringToken("LoadingStrategy");
                // Assumes every domain has ProcessId; when it is missing, .Value throws and the
                // whole list is lost.
                ServiceDomain newDomain = new(domainId, processId!.Value, loadingStrategy);
                result.Add(newDomain);
            }

            return result;
        }

        /// <summary>
        /// Holds informations about a service
        /// </summary>
        public class Service
        {
            /// <summary>
            /// Get the service id
            /// </summary>
            public string ServiceId { get; private set; }

            /// <summary>
            /// Get the service type
            /// </summary>
            public string ServiceType { get; private set; }

            /// <summary>
            /// Service constructor
            /// </summary>
            /// <param name="serviceId">The service id</param>
            /// <param name="serviceType">The service type</param>
            public Service(string serviceId, string serviceType)
            {
                ServiceId = serviceId;
                ServiceType = serviceType;
            }
        }

        /// <summary>
        /// Get the list of services for the service domain.
        /// </summary>
        /// <param name="serviceDomainId">Service domain id</param>
        /// <returns>The list of services</returns>
        public virtual async Task<List<Service>> GetServicesAsync(string serviceDomainId)
        {
            List<Service> result = new();
            // The domain id is put into the path as given, without escaping.
            var response = await _client.Rest!.ExecuteRequestAsync($"/v2/ServiceDomains/{serviceDomainId}", "GET").ConfigureAwait(false);
            var services = response.GetArray();
            foreach (var service in services)
            {
                string serviceId = service.SelectStringToken("ServiceId");
                string serviceType = service.SelectStringToken("ServiceType");
                Service newService = new(serviceId, serviceType);
                result.Add(newService);
            }

            return result;
        }

        /// <summary>
        /// Kill service domain
        /// </summary>
        /// <param name="serviceDomainId">Service domain id</param>
        /// <returns>Rest response</returns>
        public virtual Task<IRestResponse> KillServiceDomainAsync(string serviceDomainId)
        {
            return _client.Rest!.ExecuteRequestAsync($"/v2/ServiceDomains/{serviceDomainId}", "DELETE");
        }

        /// <summary>
        /// Kill service
        /// </summary>
        /// <param name="serviceDomainId">Service domain id</param>
        /// <param name="serviceId">Service id</param>
        /// <returns>Rest response</returns>
        public virtual Task<IRestResponse> KillServiceAsync(string serviceDomainId, string serviceId)
        {
            return _client.Rest!.ExecuteRequestAsync($"/v2/ServiceDomains/{serviceDomainId}/{serviceId}", "DELETE");
        }

        /// <summary>
        /// A RestResponseException that has an inner exception puts its own text into the message
        /// and uses the inner exception for the details; otherwise the details come from ex itself.
        /// printStack chooses between ToString() and just Message. With no exception, details is
        /// empty.
        /// </summary>
        private void FormatOutputData(string message, Exception ex, bool printStack, out string resultMessage, out string details)
        {
            resultMessage = message;
            details = string.Empty;
            if (ex != null)
                details = printStack ? ex.ToString() : ex.Message;

            if (ex is RestResponseException restException)
            {
                if (restException.InnerException != null)
                {
                    resultMessage += " - " + restException.ToString();
                    details = printStack ? restException.InnerException.ToString() : restException.InnerException.Message;
                }
            }
        }

        /// <summary>
        /// RequestExecuted event
        /// </summary>
        public event EventHandler<RequestExecutedArgs> RequestExecuted;

    }

}
