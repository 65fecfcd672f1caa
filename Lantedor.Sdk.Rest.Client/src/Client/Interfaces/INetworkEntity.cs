using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a network entity with IP address, network mask, and public address.
    /// </summary>
    public interface INetworkEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the IPv4 address prefix of the network entity.
        /// </summary>
        [Field(nameof(IPv4AddressPrefix))]
        [FieldValidFlags(2u)]
        string IPv4AddressPrefix { get; set; }

        /// <summary>
        /// Gets or sets the IPv4 network mask of the network entity.
        /// </summary>
        [Field(nameof(IPv4NetworkMask))]
        [FieldValidFlags(2u)]
        string IPv4NetworkMask { get; set; }

        /// <summary>
        /// Gets or sets the cached IPv6 prefix of the network entity.
        /// </summary>
        [Field(nameof(IPv6Prefix))]
        [FieldValidFlags(2u)]
        string IPv6Prefix { get; set; }

        /// <summary>
        /// Gets or sets the cached IPv6 prefix length of the network entity.
        /// </summary>
        [Field(nameof(IPv6PrefixLength))]
        [FieldValidFlags(2u)]
        int IPv6PrefixLength { get; set; }

        /// <summary>
        /// Gets the value indicating whether this network is the default network.
        /// </summary>
        [Field(nameof(IsDefaultNetwork))]
        bool IsDefaultNetwork { get; }

        /// <summary>
        /// Gets the GUID of the parent route that owns the public server.
        /// </summary>
        [Field(nameof(ParentRoute))]
        System.Guid ParentRoute { get; }

        /// <summary>
        /// Gets or sets the unique identifier of the proxy server.
        /// </summary>
        [Field(nameof(ProxyServer))]
        [FieldValidFlags(2u)]
        System.Guid ProxyServer { get; set; }

        /// <summary>
        /// Gets or sets the public address of the network entity.
        /// </summary>
        [Field(nameof(PublicAddress))]
        [FieldValidFlags(2u)]
        string PublicAddress { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the remote stream locator.
        /// </summary>
        [Field(nameof(RemoteStreamLocatorId))]
        [FieldValidFlags(2u)]
        System.Guid RemoteStreamLocatorId { get; set; }

        /// <summary>
        /// Gets or defines the transports supported by the network (e.g. RTSP, DirectX Transform, etc.)
        /// </summary>
        [Field(nameof(SupportedTransports))]
        [FieldValidFlags(2u)]
        string SupportedTransports { get; set; }

        /// <summary>
        /// Gets the value indicating whether the network supports IPv6 addresses.
        /// </summary>
        [Field(nameof(SupportsIpv6))]
        bool SupportsIpv6 { get; }

        /// <summary>
        /// Returns public servers associated to this network.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<ObservableCollection<IPublicServer>?> GetPublicServersAsync();

        /// <summary>
        /// Returns routes associated to this network. This field is used to browse a network's routers.
        /// </summary>
        /// <param name="query">Filter the result using a SCQuery.</param>
        [FieldValidFlags(16u)]
        Task<ObservableCollection<IEntity>?> GetRoutesAsync(IQueryFilter? query = null);

        /// <summary>
        /// Returns the servers associated to this network. This field is used to browse a network's servers.
        /// </summary>
        /// <param name="query">Filter the result using a SCQuery.</param>
        [FieldValidFlags(4096u)]
        Task<ObservableCollection<IEntity>?> GetServersAsync(IQueryFilter? query = null);

        /// <summary>
        /// Returns subnetworks associated to this network.
        /// </summary>
        /// <param name="query">Filter the result using a SCQuery.</param>
        [FieldValidFlags(4u)]
        Task<ObservableCollection<IEntity>?> GetSubNetworksAsync(IQueryFilter? query = null);
    }
}
