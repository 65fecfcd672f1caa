using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// REST Object that represents a server element in a <see cref="IDirectoryFailoverRoleEntity" />
/// </summary>
public interface IDirectoryFailoverRoleServer : IFieldObject
{
    /// <summary>
    /// Gets the server's first Id.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Gets whether this server is a Gateway-only (WCF) role member.
    /// </summary>
    public bool IsGatewayOnly { get; set; }

    /// <summary>
    /// Gets whether a server is what GSC calls a "disaster recovery" server.
    /// </summary>
    public bool? IsDisasterRecovery { get; set; }
}
