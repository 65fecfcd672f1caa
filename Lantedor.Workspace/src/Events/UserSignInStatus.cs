namespace Lantedor.Workspace.Events;

/// <summary>
/// Where the user is in signing in.
/// </summary>
public enum UserSignInStatus
{
    /// <summary>Signing in started.</summary>
    Stared,

    /// <summary>Signed in.</summary>
    LoggedOn,

    /// <summary>Signed out.</summary>
    LoggedOut,

    /// <summary>Signed in but the connection to the server is lost.</summary>
    Disconnected,
}
