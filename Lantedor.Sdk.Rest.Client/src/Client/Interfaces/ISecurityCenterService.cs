using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface for Security Center Web API service
    /// </summary>
    public interface ISecurityCenterService: IRestService
    {
        /// <summary>
        /// SecurityCenter Main directory identifier
        /// </summary>
        Guid DirectoryGuid { get; }

        /// <summary>
        /// Flag telling us if user is currently logged on the SecurityCenter's Web API
        /// </summary>
        bool IsLoggedOn { get; }

        /// <summary>
        /// SecurityCenter Web API version
        /// </summary>
        Version SecurityCenterVersion { get; }
    }
}
