using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Privilege requests and results for a batch of entities.
/// </summary>
public class EntitiesPrivileges : IEntitiesPrivileges
{
    /// <summary>
    /// Gets or sets the entities privileges data.
    /// </summary>
    public IList<EntityPrivilegeData> PrivilegeData { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether User requires no privileges for any entity.
    /// Privileges could still be granted per entity but requiring no privibleges mean the query will return result for all entity types.
    /// </summary>
    public bool RequireNoPrivileges { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="EntitiesPrivileges"/> class.
    /// </summary>
    public EntitiesPrivileges()
    {
        PrivilegeData = new List<EntityPrivilegeData>();
    }

    /// <summary>
    /// Does not check for duplicates; when an entity is added twice, lookups use the first entry.
    /// </summary>
    public void AddRequest(IEntity entity, IList<Guid> requestedPrivileges)
    {
        PrivilegeData.Add(new EntityPrivilegeData(entity, requestedPrivileges));
    }

    public bool ContainsEntity(IEntity entity)
    {
        return ContainsEntity(entity.Id);
    }

    public bool ContainsEntity(Guid entityId)
    {
        // Entries without an entity are skipped, so they never match.
        return PrivilegeData.Where(i => i.Entity != null).Any(i => i.Entity.Id == entityId);
    }

    /// <summary>
    /// Gets the granted privileges for an entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns>Collection of privileges granted for the entity.</returns>
    public IList<Guid> GetGrantedPrivileges(IEntity entity)
    {
        var data = PrivilegeData
                  .Where(i => i.Entity is not null)
                  .FirstOrDefault(i => i.Entity.Id == entity.Id);

        // An unknown entity yields a new empty list; adding to it does not record a grant.
        return data?.GrantedPrivileges ?? new List<Guid>();
    }

    /// <summary>
    /// Gets the granted privileges for an entity.
    /// </summary>
    /// <param name="entityId">The entity identifier.</param>
    /// <returns>Collection of privileges granted for the entity.</returns>
    public IList<Guid> GetGrantedPrivileges(Guid entityId)
    {
        var data = PrivilegeData
                  .Where(i => i.Entity is not null)
                  .FirstOrDefault(i => i.Entity.Id == entityId);

        return data?.GrantedPrivileges ?? new List<Guid>();
    }

    /// <summary>
    /// Determines whether the specified entity has the privilege granted.
    /// </summary>
    /// <param name="entity">The entity to check.</param>
    /// <param name="privilege">The privilege identifier.</param>
    /// <returns>
    /// <c>true</c> if the specified entity has the privilege granted, otherwise, <c>false</c>.
    /// </returns>
    public bool HasGrantedPrivilege(IEntity entity, string privilege)
    {
        // The list is never null here, so an unknown entity simply returns false.
        var grantedPrivileges = GetGrantedPrivileges(entity);
        return grantedPrivileges != null ? grantedPrivileges.Contains(new Guid(privilege)) : false;
    }

    /// <summary>
    /// Determines whether the specified entity has the privilege granted.
    /// </summary>
    /// <param name="entity">The entity to check.</param>
    /// <param name="privilege">The privilege identifier.</param>
    /// <returns>
    /// <c>true</c> if the specified entity has the privilege granted, otherwise, <c>false</c>.
    /// </returns>
    public bool HasGrantedPrivilege(IEntity entity, Guid privilege)
    {
        var grantedPrivileges = GetGrantedPrivileges(entity);
        return grantedPrivileges != null ? grantedPrivileges.Contains(privilege) : false;
    }

    /// <summary>
    /// Determines whether the specified entity has the privilege granted.
    /// </summary>
    /// <param name="entityId">The entity identifier.</param>
    /// <param name="privilege">The privilege identifier.</param>
    /// <returns>
    /// <c>true</c> if the specified entity has the privilege granted, otherwise, <c>false</c>.
    /// </returns>
    public bool HasGrantedPrivilege(Guid entityId, string privilege)
    {
        var grantedPrivileges = GetGrantedPrivileges(entityId);
        // Throws FormatException when privilege is not a valid Guid string.
        return grantedPrivileges != null ? grantedPrivileges.Contains(new Guid(privilege)) : false;
    }
}
