using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Privileges requested and granted for one entity.
/// </summary>
public class EntityPrivilegeData
{
    /// <summary>
    /// Gets or sets the entity on which privileges should be checked.
    /// </summary>
    public IEntity Entity { get; set; }

    /// <summary>
    /// Gets or sets the list of granted privileges guid.
    /// </summary>
    public IList<Guid> GrantedPrivileges { get; set; }

    /// <summary>
    /// Gets or sets the list of privileges guid to check.
    /// </summary>
    public IList<Guid> RequestedPrivileges { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityPrivilegeData"/> class.
    /// </summary>
    /// <param name="entity">The entity which needs privileges to be checked.</param>
    /// <param name="requestedPrivileges">The privileges to check.</param>
    public EntityPrivilegeData(IEntity entity, IList<Guid> requestedPrivileges)
    {
        Entity              = entity;
        RequestedPrivileges = requestedPrivileges;
        // Starts empty; granted privileges are filled in later.
        GrantedPrivileges   = new List<Guid>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityPrivilegeData"/> class.
    /// </summary>
    /// <param name="entity">The entity which needs privileges to be checked.</param>
    public EntityPrivilegeData(IEntity entity)
        : this(entity, new List<Guid>())
    {
    }

    /// <summary>
    /// Determines whether the object have the privilege granted.
    /// </summary>
    /// <param name="privilege">The privilege.</param>
    /// <returns>
    /// True if the entity has the privilege granted.
    /// </returns>
    public bool HasGrantedPrivilege(string privilege)
    {
        // Throws FormatException when privilege is not a valid Guid string.
        return GrantedPrivileges.Contains(new Guid(privilege));
    }
}
