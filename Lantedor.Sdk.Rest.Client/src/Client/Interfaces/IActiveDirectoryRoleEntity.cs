using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Active Directory Role Entity Interface
    /// </summary>
    public interface IActiveDirectoryRoleEntity : IRoleEntity
    {
        /// <summary>Gets the connection status of the role.</summary>
        /// <value>The connection status.</value>
        [Field("ConnectionStatus")]
        string ConnectionStatus { get; }

        /// <summary>Gets or sets the domain controller name.</summary>
        /// <value>The domain controller name.</value>
        [Field("DC")]
        string DC { get; set; }

        /// <summary>Gets or sets default badge template GUID.</summary>
        /// <value>Default badge template GUID.</value>
        [Field("DefaultBadgeTemplate")]
        Guid DefaultBadgeTemplate { get; set; }

        /// <summary>Gets or sets the default card format GUID.</summary>
        /// <value>Default card format GUID.</value>
        [Field("DefaultCardFormat")]
        Guid DefaultCardFormat { get; set; }

        /// <summary>Gets or sets the domain name.</summary>
        /// <value>Domain name.</value>
        [Field("Domain")]
        string Domain { get; set; }

        /// <summary>Gets or sets the external address.</summary>
        /// <value>The external address.</value>
        [Field("ExternalAddress")]
        string ExternalAddress { get; set; }

        /// <summary>Gets or sets the max picture size.</summary>
        /// <value>Max picture size.</value>
        [Field("MaxPictureSize")]
        int MaxPictureSize { get; set; }

        /// <summary>Gets or sets the max picture size limit.</summary>
        /// <value>Maximum picture size limit.</value>
        [Field("MaxPictureSizeLimit")]
        int MaxPictureSizeLimit { get; set; }

        /// <summary>Gets or sets the name of the net bios.</summary>
        /// <value>Net BIOS name.</value>
        [Field("NetBiosName")]
        string NetBiosName { get; set; }

        /// <summary>Gets or sets the partition GUID.</summary>
        /// <value>The partition GUID.</value>
        [Field("PartitionGuid")]
        Guid PartitionGuid { get; set; }

        /// <summary>Gets or sets the password.</summary>
        /// <value>Password.</value>
        [Field("Password")]
        string Password { get; set; }

        /// <summary>Gets the active directory role connection status.</summary>
        /// <value>The role status.</value>
        [Field("Status")]
        string Status { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the server should upload the profile picture from active directory for cardholders.
        /// </summary>
        /// <value>Upload profiles.</value>
        [Field("UploadPicturesToActiveDirectory")]
        bool UploadPicturesToActiveDirectory { get; set; }

        /// <summary>Gets or sets a value indicating whether the username and password for the service account should be used.</summary>
        /// <value>Use application credentials.</value>
        [Field("UseApplicationCredentials")]
        bool UseApplicationCredentials { get; set; }

        /// <summary>Gets or sets a value indicating a specific domain controller should be used to process the requests.</summary>
        /// <value>Use specific domain controller.</value>
        [Field("UseDC")]
        bool UseDC { get; set; }

        /// <summary>Gets or sets a value indicating whether the global catalog should be used to process the requests.</summary>
        /// <value>Use global catalog.</value>
        [Field("UseGlobalCatalog")]
        bool UseGlobalCatalog { get; set; }

        /// <summary>Gets or sets the username.</summary>
        /// <value>Username.</value>
        [Field("Username")]
        string Username { get; set; }

        /// <summary>Gets or sets a value indicating whether a secure connection should be used when communicating with directory.</summary>
        /// <value>Use secure connection.</value>
        [Field("UseSSLConnection")]
        bool UseSSLConnection { get; set; }

        /// <summary>Asynchronously gets the imported groups.</summary>
        /// <returns>Returns a collection of <see cref="IImportedGroup"/> entities</returns>
        Task<ObservableCollection<IImportedGroup>> GetImportedGroupsAsync();

        /// <summary>Triggers for an immediate synchronization.</summary>
        /// <param name="token">Optional token to cancel the request.</param>
        Task<IRestResponse> TriggerSynchronizationAsync(CancellationToken? token = default);
    }
}
