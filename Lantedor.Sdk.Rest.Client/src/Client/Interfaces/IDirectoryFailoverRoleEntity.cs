using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a director failover role entity
/// </summary>
public interface IDirectoryFailoverRoleEntity : IRoleEntity
{
    /// <summary>
    /// Gets the directory members as an <see cref="ObservableCollection{IDirectoryFailoverRoleServer}"/>, asynchronously.
    /// </summary>
    /// <returns></returns>
    Task<ObservableCollection<IDirectoryFailoverRoleServer>> GetServersAsync();

    /// <summary>
    /// Gets the validation key of the directory failover role from the servers, asynchronously.
    /// </summary>
    /// <param name="servers">The <see cref="List{Guid}"/> of directory servers included in the failover.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns></returns>
    Task<string> GetValidationKeyAsync(IList<Guid> servers, CancellationToken? token = null);

    /// <summary>
    /// Gets or sets whether this server forces the directory role to run on the master
    /// </summary>
    [Field("ForceDirectoryOnMaster")]
    public bool ForceDirectoryOnMaster { get; set; }
}
