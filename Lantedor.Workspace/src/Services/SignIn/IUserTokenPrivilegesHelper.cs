namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Gives the privileges the sign-in token is requested with.
/// </summary>
public interface IUserTokenPrivilegesHelper
{
    /// <summary>
    /// Gets the privileges the application's classes declare they check.
    /// </summary>
    IReadOnlyCollection<Guid> GetRequestedPrivileges();
}
