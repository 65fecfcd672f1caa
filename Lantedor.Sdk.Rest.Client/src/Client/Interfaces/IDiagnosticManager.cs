using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Client-side diagnostics: tracing, debug console commands, and control of service domains.
/// </summary>
public interface IDiagnosticManager
{
    /// <summary>
    /// Statistics for the current connection.
    /// </summary>
    ConnectionStats ConnectionStats { get; }

    /// <summary>
    /// Controls whether console command requests get the default answer.
    /// </summary>
    bool ConsoleCommandDefaultAnswerEnabled { get; set; }

    /// <summary>
    /// Enabled switches the diagnostics on or off as a whole.
    /// </summary>
    bool Enabled { get; set; }

    bool EnableStackTraceDebugging { get; set; }

    /// <summary>
    /// Turns tracing for a single level on or off.
    /// </summary>
    void EnableTraceLevel(string level, bool enable);

    /// <summary>
    /// Runs a debug method on the named logger and passes the parameters through.
    /// </summary>
    Task<string> ExecuteDebugCommand(string logger, string method, params string[] param);

    /// <summary>
    /// Asynchronously retrieves a list of <see cref="DiagnosticManager.ServiceDomain"/> 
    /// from all connected servers.
    /// </summary>
    Task<List<DiagnosticManager.ServiceDomain>> GetServiceDomainsAsync();

    /// <summary>
    /// Gets the list of online services published on the server that correspond to the provided service domain's id.
    /// </summary>
    /// <param name="serviceDomainId">The unique identifier of the service domain.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of <see cref="DiagnosticManager.Service"/>.</returns>
    Task<List<DiagnosticManager.Service>> GetServicesAsync(string serviceDomainId);

    /// <summary>
    /// Kill a service on a service domain.
    /// </summary>
    /// <param name="serviceDomainId">The unique identifier of the service domain.</param>
    /// <param name="serviceId">The unique identifier of the service.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a <see cref="IRestResponse"/> object.</returns>
    Task<IRestResponse> KillServiceAsync(string serviceDomainId, string serviceId);

    /// <summary>
    /// Kills a service domain.
    /// </summary>
    /// <param name="serviceDomainId">The service domain.</param>
    /// <returns>A diagnostic task.</returns>
    Task<IRestResponse> KillServiceDomainAsync(string serviceDomainId);

    /// <summary>
    /// Raised when a diagnostic message arrives.
    /// </summary>
    event EventHandler<DiagnosticManager.DiagnosticEventArgs> DiagnosticReceived;

    /// <summary>
    /// ConsoleCommandRequestReceived is an Action and not an EventHandler, so subscribers get only
    /// the args, with no sender.
    /// </summary>
    public event Action<ConsoleCommandRequestReceivedArgs> ConsoleCommandRequestReceived;

    /// <summary>
    /// Raised after each request has run.
    /// </summary>
    event EventHandler<RequestExecutedArgs> RequestExecuted;

    /// <summary>
    /// Registers an async console command handler under a group and a method. Unused parameters
    /// default to empty strings.
    /// </summary>
    Task AddConsoleDebugAsyncCommandAsync(DiagnosticManager.AsyncConsoleCommandHandler handler, string group, string method, string param1 = "", string param2 = "", string param3 = "");

    /// <summary>
    /// The synchronous form of the same registration.
    /// </summary>
    Task AddConsoleDebugCommandAsync(DiagnosticManager.ConsoleCommandHandler handler, string group, string method, string param1 = "", string param2 = "", string param3 = "");

    /// <summary>
    /// The SendTrace overloads send the trace out, while the TraceLocal overloads only record it on
    /// this side.
    /// </summary>
    Task SendTraceAsync(string level, string name, string message, Exception ex, bool printStack = true);

    /// <summary>
    /// Set printStack to false to leave the exception stack out.
    /// </summary>
    void TraceLocal(string level, string name, string message, Exception ex, bool printStack = true);

    Task SendTraceAsync(string level, string name, string message, string details);

    /// <summary>
    /// The overloads with a tracerId send the trace through that specific tracer.
    /// </summary>
    Task SendTraceAsync(string tracerId, string level, string name, string message, string details);

    void TraceLocal(string level, string name, string message, string details);

    void TraceLocal(string tracerId, string level, string name, string message, string details);

}
