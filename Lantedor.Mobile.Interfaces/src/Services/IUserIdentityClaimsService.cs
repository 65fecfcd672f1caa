using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Service to access current user information.
/// </summary>
public interface IUserIdentityClaimsService
{
    /// <summary>
    /// Raised when <see cref="IdentityClaims"/> have changed following a login.
    /// </summary>
    event EventHandler ClaimsChanged;

    /// <summary>
    /// Lantedor user identifier of the current logged on Lantedor user.
    /// </summary>
    Guid? UserId { get; }

    /// <summary>
    /// Qualified name of the current logged on Lantedor user.
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// Query the user identity claims for a specific privilege.
    /// </summary>
    /// <param name="privilegeId">The privilege identifier to find</param>
    /// <returns>true if the privilege is found</returns>
    bool HasPrivilege(string privilegeId);

    /// <summary>
    /// Current logged on Lantedor user token.
    /// </summary>
    TokenInfo UserToken { get; }
}
