using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Standard.Connection;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Logs a client on to and off from a Security Center directory and reports the logon state.
    /// </summary>
    public interface ILogonService
    {
        /// <summary>
        /// State of the session; it changes before <see cref="LogonStateChanged"/> is raised.
        /// </summary>
        LogonState CurrentLogonState { get; set; }

        /// <summary>
        /// Raised on each logon state transition.
        /// </summary>
        event EventHandler<LogonStateChangedArgs> LogonStateChanged;

        /// <summary>
        /// Raised when the periodic renewal of the session token fails.
        /// </summary>
        event EventHandler<Exception> TokenRenewFailed;

        /// <summary>
        /// Connects to the directory named by <paramref name="logonInfo"/>; the response tells
        /// whether the directory accepted the credentials and the event channel started.
        /// </summary>
        Task<IRestResponse> LogonAsync(LogonInfo logonInfo);

        /// <inheritdoc cref="LogonAsync(LogonInfo)"/>
        Task<IRestResponse> LogonAsync(LogonInfo logonInfo, CancellationToken cancelToken);

        /// <summary>
        /// Stops token renewal and drops the connection.
        /// </summary>
        Task LogoffAsync();
    }
}
