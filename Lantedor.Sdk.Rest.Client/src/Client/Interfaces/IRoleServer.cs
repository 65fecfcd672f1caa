using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An object representing a role server interface.
    /// </summary>
    public interface IRoleServer : IFieldObject
    {
        /// <summary>
        /// Property's Id.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// A string representing the role's network interface to use.
        /// </summary>
        string RoleServerNetworkInterface { get; set; }

        /// <summary>
        /// Property's RoleServerOrder.
        /// </summary>
        int? RoleServerOrder { get; set; }
    }
}
