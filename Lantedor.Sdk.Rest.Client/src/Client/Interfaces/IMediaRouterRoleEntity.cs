using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents the Media Router Role Entity interface.
    /// </summary>
    public interface IMediaRouterRoleEntity : IRoleEntity
    {
        /// <summary>
        /// RTSP (Real Time Streaming Protocol) port used by the Media Router to stream video.
        /// </summary>
        [Field(nameof(RtspPort))]
        int RtspPort { get; set; }

        /// <summary>
        /// The first multicast address used for peer to peer connections.
        /// </summary>
        [Field(nameof(StartMulticastAddress))]
        string StartMulticastAddress { get; set; }

        /// <summary>
        /// The first Stream Providers port.
        /// </summary>
        [Field(nameof(StartMulticastPort))]
        int StartMulticastPort { get; set; }

        /// <summary>
        /// Whether the communication between the media router and the other system components should use a secure connection.
        /// </summary>
        [Field(nameof(UseSecureCommunication))]
        bool UseSecureCommunication { get; set; }

        /// <summary>
        /// Asynchronously retrieves a collection of redirectors.
        /// </summary>
        /// <returns>A task representing the asynchronous operation that returns an <see cref="ObservableCollection{T}"/> of <see cref="IRedirector"/>.</returns>
        Task<ObservableCollection<IRedirector>> GetRedirectorsAsync();
    }
}
