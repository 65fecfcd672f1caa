using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the properties and behavior for managing entity privileges. Used to find the privilege data of a list of entities.
/// </summary>
public interface IEntitiesPrivileges
{
  /// <summary>
  /// Gets or sets the list of entity privilege data.
  /// </summary>
  IList<EntityPrivilegeData> PrivilegeData { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether entity requests should result in non-privilege check being performed, in addition to the normal privilege check.
  /// </summary>
  bool RequireNoPrivileges { get; set; }

  /// <summary>
  /// Checks if an entity has a privilege data in the list of requests.
  /// </summary>
  /// <param name="entity">The entity to check.</param>
  /// <returns>True if the entity has a request; false otherwise.</returns>
  bool ContainsEntity(IEntity entity);

  /// <summary>
  /// Checks if an entity has a privilege data in the list of requests.
  /// </summary>
  /// <param name="entityId">The entity ID to check.</param>
  /// <returns>True if the entity has a request; false otherwise.</returns>
  bool ContainsEntity(Guid entityId);

  /// <summary>
  /// Adds a privilege request for an entity.
  /// </summary>
  /// <param name="entity">The entity to make a request for.</param>
  /// <param name="requestedPrivileges">The list of privilege IDs to request.</param>
  void AddRequest(IEntity entity, IList<Guid> requestedPrivileges);

  /// <summary>
  /// Gets the list of privileges that have been granted to an entity.
  /// </summary>
  /// <param name="entity">The entity to get granted privileges for.</param>
  /// <returns>The list of privilege IDs that have been granted to the entity.</returns>
  IList<Guid> GetGrantedPrivileges(IEntity entity);

  /// <summary>
  /// Gets the list of privileges that have been granted to an entity.
  /// </summary>
  /// <param name="entityId">The ID of the entity to get granted privileges for.</param>
  /// <returns>The list of privilege IDs that have been granted to the entity.</returns>
  IList<Guid> GetGrantedPrivileges(Guid entityId);

  /// <summary>
  /// Determines whether an entity has been granted the specified privilege.
  /// </summary>
  /// <param name="entity">The entity to check.</param>
  /// <param name="privilege">The privilege to check.</param>
  /// <returns><c>true</c> if the entity has been granted the privilege;  <c>false</c> otherwise.</returns>
  bool HasGrantedPrivilege(IEntity entity, Guid privilege);

  /// <summary>
  /// Determines whether an entity has been granted the specified privilege.
  /// </summary>
  /// <param name="entityId">The ID of the entity to check.</param>
  /// <param name="privilege">The privilege to check.</param>
  /// <returns><c>true</c> if the entity has been granted the privilege;  <c>false</c> otherwise.</returns>
  bool HasGrantedPrivilege(Guid entityId, string privilege);

  /// <summary>
  /// Determines whether an entity has been granted the specified privilege.
  /// </summary>
  /// <param name="entity">The entity to check.</param>
  /// <param name="privilege">The privilege to check.</param>
  /// <returns><c>true</c> if the entity has been granted the privilege;  <c>false</c> otherwise.</returns>
  bool HasGrantedPrivilege(IEntity entity, string privilege);
}
