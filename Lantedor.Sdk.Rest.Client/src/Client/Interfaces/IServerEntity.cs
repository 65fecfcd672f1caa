using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Server Entity interface.
    /// </summary>
    public interface IServerEntity : ILocatableEntity
    {
        #region Properties
        /// <summary>
        /// Property's DefaultDatabaseServer.
        /// </summary>
        [Field("DefaultDatabaseServer")]
        string DefaultDatabaseServer { get; set; }

        /// <summary>
        /// Property's DescriptiveOSVersion.
        /// </summary>
        [Field("DescriptiveOSVersion")]
        string DescriptiveOSVersion { get; set; }

        /// <summary>
        /// Property's DescriptiveProductVersion.
        /// </summary>
        [Field("DescriptiveProductVersion")]
        string DescriptiveProductVersion { get; }

        /// <summary>
        /// Property's ExactVersion.
        /// </summary>
        [Field("ExactVersion")]
        string ExactVersion { get; }

        /// <summary>
        /// Property's FullyQualifiedName.
        /// </summary>
        [Field("FullyQualifiedName")]
        string FullyQualifiedName { get; }

        /// <summary>
        /// Property's IsInBackwardCompatibilityMode.
        /// </summary>
        [Field("IsInBackwardCompatibilityMode")]
        bool IsInBackwardCompatibilityMode { get; }

        /// <summary>
        /// Property's IsMainServer.
        /// </summary>
        [Field("IsMainServer")]
        bool IsMainServer { get; }

        /// <summary>
        /// Property's IsProxy.
        /// </summary>
        [Field("IsProxy")]
        bool IsProxy { get; }

        /// <summary>
        /// Property's MajorVersion.
        /// </summary>
        [Field("MajorVersion")]
        string MajorVersion { get; }

        /// <summary>
        /// Property's Network.
        /// </summary>
        [Field("Network")]
        Guid Network { get; }

        /// <summary>
        /// Property's OSVersion.
        /// </summary>
        [Field("OSVersion")]
        string OSVersion { get; set; }

        /// <summary>
        /// Property's PrivateAddress.
        /// </summary>
        [Field("PrivateAddress")]
        [FieldValidFlags(2u)]
        string PrivateAddress { get; }

        /// <summary>
        /// Property's PrivateAddresses.
        /// </summary>
        [Field("PrivateAddresses")]
        [FieldValidFlags(2u)]
        IList<string> PrivateAddresses { get; }

        /// <summary>
        /// Property's PrivateLegacyPort.
        /// </summary>
        [Field("PrivateLegacyPort")]
        int PrivateLegacyPort { get; }

        /// <summary>
        /// Property's PrivatePort.
        /// </summary>
        [Field("PrivatePort")]
        [FieldValidFlags(2u)]
        int PrivatePort { get; set; }

        /// <summary>
        /// Property's PublicAddress.
        /// </summary>
        [Field("PublicAddress")]
        string PublicAddress { get; }

        /// <summary>
        /// Property's RestBaseEndpoint.
        /// </summary>
        [Field("RestBaseEndpoint")]
        string RestBaseEndpoint { get; }

        /// <summary>
        /// Property's RootWebApplicationPath.
        /// </summary>
        [Field("RootWebApplicationPath")]
        string RootWebApplicationPath { get; set; }

        /// <summary>
        /// Property's SecureWebPort.
        /// </summary>
        [Field("SecureWebPort")]
        [FieldValidFlags(2u)]
        int SecureWebPort { get; }

        /// <summary>
        /// Property's ServerCertificate.
        /// </summary>
        [Field("ServerCertificate")]
        [FieldValidFlags(2u)]
        Guid ServerCertificate { get; }

        /// <summary>
        /// Property's ServerCertificateThumbprint.
        /// </summary>
        [Field("ServerCertificateThumbprint")]
        [FieldValidFlags(2u)]
        string ServerCertificateThumbprint { get; }

        /// <summary>
        /// Property's ServerType.
        /// </summary>
        [Field("ServerType")]
        string ServerType { get; }

        /// <summary>
        /// Property's WebPort.
        /// </summary>
        [Field("WebPort")]
        [FieldValidFlags(2u)]
        int WebPort { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Retrieves a list of Agent entities asynchronously.
        /// </summary>
        /// <param name="query">Optional; Query using specific fields or validflags</param>
        /// <returns></returns>
        Task<ObservableCollection<IEntity>> GetAgentsAsync(IQueryFilter query = null);

        /// <summary>
        /// Retrieve the list of available directories in the directory the binary is executed (usually plugins).
        /// </summary>
        /// <param name="value">The directory to be accessed.</param>
        /// <returns></returns>
        Task<List<string>> GetDirectoriesAsync(string value);

        /// <summary>
        /// Retrieve the list of physical drives available for the current server.
        /// </summary>
        /// <returns></returns>
        Task<List<string>> GetDrivesAsync();

        /// <summary>
        /// Retrieve the list of sub-files/directories available for a particular directory.
        /// </summary>
        /// <param name="value">The directory to be accessed.</param>
        /// <returns></returns>
        Task<List<string>> GetFilesAsync(string value);

        /// <summary>
        /// Retrieves a list of network interface entities asynchronously.
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<INetworkInterface>> GetNetworkInterfacesAsync();

        /// <summary>
        /// Retrieves a list of rest role config asynchronously.
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<IRestRoleConfig>> GetRestRoleAvailableAsync();

        /// <summary>
        /// Retrieves a list of Role entities asynchronously.
        /// </summary>
        /// <param name="query">Optional; Query using specific fields or validflags.</param>
        /// <returns></returns>
        Task<ObservableCollection<IEntity>> GetRolesAsync(IQueryFilter query = null);

        #endregion
    }
}
