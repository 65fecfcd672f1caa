using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// RoleAgentApplication Interface
    /// </summary>
    public interface IRoleAgentApplication : IFieldObject
    {
        /// <summary>
        /// The role's application ID
        /// </summary>
        Guid AppId { get; set; }

        /// <summary>
        /// The server ID where the specialized agent is installed.
        /// </summary>
        Guid ServerId { get; set; }
    }
}
