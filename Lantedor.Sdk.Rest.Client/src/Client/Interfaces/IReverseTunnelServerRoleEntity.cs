using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest proxies the calls made to SMA Reverse Server.
    /// </summary>
    public interface IReverseTunnelServerRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Set or Get the global encryption mode for the tunneled connections.
        /// </summary>
        [Field("GlobalEncryptionMode")]
        string GlobalEncryptionMode { get; set; }

        /// <summary >
        /// Set or Get the global upper bounds of the local TCP port to be forwarded.
        /// </summary>
        [Field("GlobalTcpPortRangeEnd")]
        int GlobalTcpPortRangeEnd { get; set; }

        /// <summary >
        /// Set or Get the global lower bounds of the local TCP port to be forwarded.
        /// </summary>
        [Field("GlobalTcpPortRangeStart")] 
        int GlobalTcpPortRangeStart { get; set; }

        /// <summary>
        /// Set a new set of sites to this role's collection of sites.
        /// </summary>
        /// <param name="value"><see cref="ISite"/></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<string> AddSitesAsync(ISite value, CancellationToken? token = null);

        /// <summary>
        /// Remove an existing site from the role's collection of connected Sites.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<IRestResponse> DeleteSitesAsync(string name, CancellationToken? token = null);
    }
}
