using System;
using System.Reflection;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Sdk.Rest.Client.Client;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role
{
    public static class RoleGlobals
    {
        /// <summary>
        /// These strings name diagnostics; changing a value changes the name consumers look up.
        /// </summary>
        public const string StartupDiagnostic = "Startup";
        public const string PlatformStartupDiagnostic = "Create";
        public const string ServiceReadyDiagnostic = "ServiceReadyDiagnostic";
        
        /// <summary>
        /// A static field, not a const or readonly, so any code can reassign it; every reader sees
        /// the same shared value.
        /// </summary>
        public static Guid RestPluginRoleId = new Guid("{94477A58-8D8D-44A6-B5A7-52827BF38F23}");
    }

    /// <summary>
    /// Attribute required for all service plugins.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ServicePluginAttribute : Attribute
    {
    }

    /// <summary>
    /// Defines a Reverse Proxy route for a service exposed in a service plugin.
    /// </summary>
    public class RouteInfo
    {
        /// <summary>
        /// An arbitrary name for the route. For example "web-service".
        /// </summary>
        public string RouteName { get; private set; }
        /// <summary>
        /// The local address of the web service on the role machine. For example: "http://localhost:2344/"
        /// </summary>
        public string LocalPath { get; private set; }
        /// <summary>
        /// The address/path that will be exposed by the role. For example: "/Roles/{roleid}/FeatureArbitraryPath/"
        /// </summary>
        public string RemotePath { get; private set; }
        /// <summary>
        /// The executing assembly.
        /// </summary>
        public Assembly ExecutingAssembly { get; private set; }

        /// <summary>
        /// The route template.
        /// </summary>
        
        public string RouteTemplate { get; private set; }

        /// <summary>
        /// The remote server.
        /// </summary>
        
        public string RemoteServer { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="executingAssembly">The assembly which has the resources.</param>
        /// <param name="routeName">An arbitrary name for the route. For example "web-service".</param>
        /// <param name="localPath">The local address of the web service on the role machine. For example: "http://localhost:2344/" </param>
        /// <param name="remotePath">The address/path that will be exposed by the role. For example: "/Roles/{roleid}/FeatureArbitraryPath/" </param>
        /// <param name="routeTemplate">The route template.</param>
        /// <param name="remoteServer">The server to which the route refers.</param>
        public RouteInfo(
            Assembly executingAssembly,
            string routeName,
            string localPath,
            string remotePath,
            string routeTemplate,
            string remoteServer)
        {
            // Values are stored as given with no validation; null or malformed paths are passed
            // through unchanged.
            ExecutingAssembly = executingAssembly;
            RouteName = routeName;
            LocalPath = localPath;
            RemotePath = remotePath;
            RouteTemplate = routeTemplate;
            RemoteServer = remoteServer;
        }
    }

    /// <summary>
    /// Base class for all service plugins.
    /// </summary>
    public abstract class ServicePlugin<U> where U : RestRoleConfigToolData, new()
    {
        /// <summary>
        /// Checks the status of the feature service for the service plugin.
        /// </summary>
        public virtual Task CheckStatusAsync()
        {
            // The base implementation does nothing, so plugins without a feature service can skip
            // overriding it.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Provides available application data.
        /// </summary>
        public virtual Task<JObject> FillStatusAsync()
        {
            // Returning null rather than an empty JObject is the default, so callers of this hook
            // must handle a null status.
            return Task.FromResult<JObject>(null);
        }

        /// <summary>
        /// The reverse proxy configuration for the web service(s) exposed by this plugin.
        /// </summary>
        public virtual Task<RouteInfo> GetReverseProxyConfigAsync()
        {
            // Null means the plugin exposes no web service; overriding plugins return a RouteInfo
            // to have a reverse-proxy route set up.
            return Task.FromResult<RouteInfo>(null);
        }

        /// <summary>
        /// Applies update value.
        /// </summary>
        public virtual Task FillBufferedUpdateAsync(Transaction transaction)
        {
            // Default is a no-op; the transaction is left untouched unless a derived plugin
            // overrides this.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies an updated configuration.
        /// </summary>
        public virtual Task UpdateConfigurationAsync(U config, Feature feature)
        {
            // U is constrained to RestRoleConfigToolData with a parameterless constructor, so the
            // configuration type can be created without arguments.
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Attribute required for all role plugins.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RestRolePluginAttribute : Attribute
    {
        /// <summary>
        /// The id of the plugin.
        /// </summary>
        public Guid PluginId { get; private set; }

        /// <summary>
        /// The plugin description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The name of the plugin.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pluginId">The id of the plugin. Must not be null or empty</param>
        /// <param name="name">The Name of the plugin.</param>
        /// <param name="description">The description of the plugin.</param>
        public RestRolePluginAttribute(string pluginId, string name, string description)
        {
            // new Guid(string) throws FormatException when pluginId is not a recognised GUID
            // format and ArgumentNullException when it is null, so a bad id fails when the
            // attribute is read through reflection, not at compile time.
            PluginId = new Guid(pluginId);
            Name = name;
            Description = description;
        }
    }

}
