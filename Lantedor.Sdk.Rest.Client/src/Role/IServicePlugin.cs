using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role
{
    /// <summary>
    /// SecurityCenter RestRole Plugin Interface
    /// </summary>
    public interface IServicePlugin<U> where U : RestRoleConfigToolData, new()
    {
        #region Properties
        /// <summary>
        /// Gets the plugin name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the plugin Id.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets a value indicating whether the plugin is ready to be started.
        /// </summary>
        bool Ready { get; }

        /// <summary>
        /// Gets a value indicating whether the plugin is enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets the list of feature ids supported by the plugin.
        /// </summary>
        List<Guid> FeatureIds { get; }

        /// <summary>
        /// Gets a value indicating whether this plugin should be started. This plugin must start successfully in order for the role to start.
        /// Default is True and should only be overridden in specific instances.
        /// </summary>
        bool IsRequired { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        /// <param name="service">The reference to the plugin service.</param>
        /// <returns>A task.</returns>
        Task InitializeAsync(IService<U> service);

        /// <summary>
        /// Disposes the plugin and all resources.
        /// </summary>
        /// <returns>A task.</returns>
        Task DisposeAsync();

        /// <summary>
        /// Starts the plugin.
        /// </summary>
        /// <returns>A task.</returns>
        Task StartAsync();

        /// <summary>
        /// Stops the plugin.
        /// </summary>
        /// <returns>A task.</returns>
        Task StopAsync();

        /// <summary>
        /// Check the current status of the feature.
        /// </summary>
        /// <returns>A task.</returns>
        Task CheckStatusAsync();

        /// <summary>
        /// Fills a status to report back the current status of the service.
        /// </summary>
        /// <returns>The status answer.</returns>
        Task<JObject> FillStatusAsync();

        /// <summary>
        /// Returns the proxy configuration for this plugin.
        /// </summary>
        /// <returns>Proxy configuration</returns>
        Task<RouteInfo> GetReverseProxyConfigAsync();

        /// <summary>
        /// Fills a transaction for a buffedupdate request if this plugin uses buffedUpdate.
        /// </summary>
        /// <param name="transaction">The transaction to fill.</param>
        /// <returns>A task.</returns>
        Task FillBufferedUpdateAsync(Client.Transaction transaction);

        /// <summary>
        /// Set a new configuration.
        /// </summary>
        /// <param name="config">The new configuration.</param>
        /// <param name="feature">The feature.</param>
        /// <returns>A task.</returns>
        Task UpdateConfigurationAsync(U config, Feature feature);

        #endregion Methods
    }
}
