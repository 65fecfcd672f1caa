using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The network interface between servers.
    /// </summary>
    public interface INetworkInterface : IFieldObject
    {
        /// <summary>
        /// The MAC address of the primary IP network adapter used.
        /// </summary>
        string MacAddress { get; set; }

        /// <summary>
        /// The unique name of the network interface.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The physical address of the primary IP network adapter used.
        /// </summary>
        string PhysicalAddress { get; set; }

        /// <summary>
        /// The IPv4 address of the network interface.
        /// </summary>
        string IPv4 { get; set; }

        /// <summary>
        /// The IPv6 address of the network interface.
        /// </summary>
        string IPv6 { get; set; }
    }
}
