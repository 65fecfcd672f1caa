namespace Lantedor.Workspace.Services.SignIn.Data;

/// <summary>
/// What a sign-in is made with: the directory and the credentials.
/// </summary>
public interface ISignInData
{
    /// <summary>
    /// Gets the address of the directory signed in to.
    /// </summary>
    string Directory { get; }

    /// <summary>
    /// Gets the other servers known to share the directory's load.
    /// </summary>
    IReadOnlyList<string> KnownLoadBalancedServers { get; }
}
