using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role
{
    /// <summary>
    /// Interface for a SC Rest role.
    /// </summary>
    public interface IService<U> where U : RestRoleConfigToolData, new()
    {
        #region Properties

        /// <summary>
        /// Gets the application id.
        /// </summary>
        Guid ApplicationId { get; }

        /// <summary>
        /// Gets the current user info.
        /// </summary>
        ICurrentUserInfo CurrentUserInfo { get; }

        /// <summary>
        /// Gets a string that can be used to identify the role during debug.
        /// Needs to be set manually.
        /// </summary>
        string DebugRoleName { get; set; }

        /// <summary>
        /// Gets or sets whether the service is available.
        /// </summary>
        bool IsAvailable { get; set; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        Logger Logger { get; }

        /// <summary>
        /// Gets the main agent proxy url.
        /// </summary>
        string MainProxyUrl { get; }

        /// <summary>
        /// Gets or sets  the number of time the role automatically attempts to restart before trying to create a new role.
        /// </summary>
        int MaxStartAttempt { get; set; }

        /// <summary>
        /// Gets a list of plugin assemblies.
        /// </summary>
        List<System.Reflection.Assembly> PluginAssemblies { get; }

        /// <summary>
        /// Gets the plugin type id.
        /// </summary>
        Guid PluginTypeId { get; }

        /// <summary>
        /// Gets the role's private key.
        /// </summary>
        string PrivateKey { get; }

        /// <summary>
        /// Gets or sets the delay before reconnecting to the role.
        /// </summary>
        int ReconnectToRoleDelay { get; set; }

        /// <summary>
        /// Gets the role's authentication token.
        /// </summary>
        string RoleAuthToken { get; }

        /// <summary>
        /// Gets the role client.
        /// </summary>
        ISecurityCenterClient RoleClient { get; }

        /// <summary>
        /// Gets or sets the role instance id.
        /// </summary>
        Guid RoleInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the role name.
        /// </summary>
        string RoleName { get; set; }

        /// <summary>
        /// Gets the role GUID id.
        /// </summary>
        Guid RoleTypeId { get; }

        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        Guid ServerId { get; set; }

        /// <summary>
        /// Gets the available plugins.
        /// </summary>
        List<IServicePlugin<U>> Plugins { get; }

        #endregion Properties

        #region Public Events

        /// <summary>
        /// Triggers when the role needs to be restarted.
        /// </summary>
        event EventHandler RequestRestart;

        #endregion Public Events

        #region Methods

        /// <summary>
        /// Disposes the object.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Processes a request made by a plugin.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="sourceUserId">  The user ID</param>
        /// <param name="sourceApplicationId">  The Application ID</param>
        /// <returns>
        /// The request result.
        /// </returns>
        Task<string> ExecuteRequestAsync(JObject request, Guid sourceUserId, Guid sourceApplicationId);

        /// <summary>
        /// Fires the request restart.
        /// </summary>
        void FireRequestRestart();

        /// <summary>
        /// Gets the current role.
        /// </summary>
        /// <typeparam name="T">Role type to get.</typeparam>
        /// <returns>
        /// The current role.
        /// </returns>
        Task<T> GetCurrentRoleAsync<T>() where T : class, IEntity;

        /// <summary>
        /// Gets the config.
        /// </summary>
        /// <returns>The config.</returns>
        Task<U> GetCurrentRoleConfigAsync();

        /// <summary>
        /// Gets the current server.
        /// </summary>
        /// <returns>
        /// The current server.
        /// </returns>
        Task<IServerEntity> GetCurrentServerAsync();

        /// <summary>
        /// Get the main agent application Id
        /// </summary>
        /// <returns>The main agent application Id.</returns>
        Task<Guid> GetMainAgentApplicationIdAsync();

        /// <summary>
        /// Requests a status from all agents.
        /// </summary>
        /// <param name="status">What status to request.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <returns>A Json answer for the status.</returns>
        Task<string> GetRequestAllAgentsAsync(string status, System.Threading.CancellationToken token);

        /// <summary>
        /// Gets the service plugin.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="id">The identifier.</param>
        /// <returns>The Service plugin.</returns>
        T GetServicePlugin<T>(Guid id);

        /// <summary>
        /// Determines whether [is feature enabled] [the specified feature identifier].
        /// </summary>
        /// <param name="featureId">The feature identifier.</param>
        /// <returns>True if the feature is enabled.</returns>
        Task<bool> IsFeatureEnabledAsync(Guid featureId);

        /// <summary>
        /// Returns true if the service is currently running on the main server and is active.
        /// </summary>
        /// <returns>True if the service is running on the main server and is active.</returns>
        Task<bool> IsMainAsync();

        /// <summary>
        /// Registers the feature.
        /// </summary>
        /// <param name="featureDescriptors">The feature descriptors.</param>
        Task RegisterFeaturesAsync(List<FeatureDescriptor> featureDescriptors);

        /// <summary>
        /// Sends a custom report for Activity Trails.
        /// </summary>
        /// <param name="actity">The activity.</param>
        /// <returns>A task.</returns>
        Task SendActivityTrailAsync(INewActivityTrail actity);

        /// <summary>
        /// Sends a diagnostic.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        /// <param name="isWarning">if set to <c>true</c> [is warning].</param>
        Task SendDiagnosticAsync(string context, string message, string details, bool isWarning);

        /// <summary>
        /// Send a custom request to all agents.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="token">A token to cancel a wait.</param>
        /// <returns>The list of agents with the associated answers.</returns>
        Task<Dictionary<Guid, string>> SendRequestAllAgents(JObject request, System.Threading.CancellationToken token);

        /// <summary>
        /// Send a custom requests to all agent asynchronous. For every agent, a custom request can be send asynchronous.
        /// The return Dictionary will be populated if all or part of the request were successful.
        /// </summary>
        /// <param name="requests">A Dictionary of a Guid for every agents with the associated request.</param>
        /// <param name="token">A cancellation token</param>
        /// <returns>A Dictionary of a Guid for every agents with the associated answer.</returns>
        Task<Dictionary<Guid, string>> SendRequestsAllAgentsAsync(Dictionary<Guid, JObject> requests, System.Threading.CancellationToken token);

        /// <summary>
        /// Send a custom request to a specific agent Id.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="serverId">The server id.</param>
        /// <param name="token">A cancellation token.</param>
        /// <returns>The request answer.</returns>
        Task<string> SendRequestsToAgentAsync(JObject request, Guid serverId, System.Threading.CancellationToken token);

        /// <summary>
        /// Sets the service diagnostic.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        /// <param name="isWarning">if set to <c>true</c> [is warning].</param>
        Task SetServiceDiagnosticAsync(string context, string message, string details, bool isWarning);

        /// <summary>
        /// Sets the service diagnostic.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        /// <param name="diagnosticResult">The diagnostic result.</param>
        Task SetServiceDiagnosticAsync(string context, string message, string details, string diagnosticResult);

        /// <summary>
        /// Sets the service diagnostic.
        /// </summary>
        /// <param name="diags">The diags.</param>
        Task SetServiceDiagnosticAsync(List<IRoleDiagnostic> diags);

        /// <summary>
        /// Validate the server certificate callback for the RestRole.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="certificate">The certificate.</param>
        /// <param name="chain">The chain.</param>
        /// <param name="sslPolicyErrors">The SSL policy errors.</param>
        /// <returns>True if the certificate is accepted.</returns>
        bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors);

        /// <summary>
        /// Starts this instance of the plugin service by starting each plugin.
        /// </summary>
        /// <param name="roleInstanceId">The role instance id.</param>
        /// <param name="serverId">The server id.</param>
        /// <param name="restUrl">The rest URL.</param>
        /// <param name="token">The token.</param>
        /// <param name="certThumbprint">The thumbprint.</param>
        Task StartPluginAsync(Guid roleInstanceId, Guid serverId, string restUrl, string token, string certThumbprint);

        /// <summary>
        /// Triggers a buffered update request on the main if there is currently no active buffered update request.
        /// </summary>
        void TriggerBuffedUpdateRequest();

        /// <summary>
        /// Unregisters a feature.
        /// </summary>
        /// <param name="featureIds">The feature ids.</param>
        Task UnregisterFeaturesAsync(List<Guid> featureIds);

        /// <summary>
        /// Updates the config.
        /// </summary>
        /// <param name="newConfig">The new config.</param>
        Task UpdateRoleConfigAsync(U newConfig);
        #endregion Methods
    }
}
