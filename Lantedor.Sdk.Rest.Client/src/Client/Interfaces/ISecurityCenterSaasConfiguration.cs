using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents all data required to connect to Security Center SaaS
    /// </summary>
    public interface ISecurityCenterSaasConfiguration : IFieldObject
    {
        /// <summary>
        /// The role ID of the Authentication role
        /// </summary>
        Guid AuthenticationRoleId { get; set; }

        /// <summary>
        /// The collection of managed device owners
        /// </summary>
        IList<Guid> ManagedDevicesOwners { get; set; }

        /// <summary>
        /// The role ID of the Mobile Server role
        /// </summary>
        Guid MobileServerRoleId { get; set; }

        /// <summary>
        /// The link to Security Center SaaS web app
        /// </summary>
        string SaasWebAppUrl { get; set; }

        /// <summary>
        /// The GUID of the system in Security Center SaaS
        /// </summary>
        string SystemId { get; set; }

        /// <summary>
        /// The name of the system in Security Center SaaS
        /// </summary>
        string SystemName { get; set; }

        /// <summary>
        /// The role ID of the Web Server role
        /// </summary>
        Guid WebServerRoleId { get; set; }
    }
}
