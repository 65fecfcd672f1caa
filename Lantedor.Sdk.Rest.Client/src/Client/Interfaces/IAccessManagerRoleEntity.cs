using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Access Manager Role entity interface
    /// </summary>
    public interface IAccessManagerRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Gets a value indicating whether [activate global anti passback]
        /// </summary>
        [Field("ActivateGlobalAntiPassback")]
        bool ActivateGlobalAntiPassback { get; set; }

        /// <summary>
        /// Gets a value indicating whether [activate peer to peer]
        /// </summary>
        [Field("ActivatePeerToPeer")]
        bool ActivatePeerToPeer { get; set; }

        /// <summary>
        /// Gets a value indicating whether [keep history]
        /// </summary>
        [Field("KeepHistory")]
        bool KeepHistory { get; set; }

        /// <summary>
        /// Gets the log retention days.
        /// </summary>
        [Field("LogRetentionDays")]
        int LogRetentionDays { get; set; }

        /// <summary>
        /// Asynchronously gets the collection of Extensions for the role.
        /// </summary>
        /// <returns>A task that contains the asynchronous operation</returns>
        /// <seealso cref="Task{ObservableCollection{IAccessControlExtension}}" />
        Task<ObservableCollection<IAccessControlExtension>> GetExtensionsAsync();
    }
}
