namespace Lantedor.Workspace.Services.SignIn.Data;

/// <summary>
/// The credentials of a sign-in: a user name and password, or a token.
/// </summary>
public abstract class SignInData : ISignInData
{
    private SignInData(string directory, IReadOnlyList<string> knownLoadBalancedServers)
    {
        Directory = directory;
        KnownLoadBalancedServers = knownLoadBalancedServers ?? [];
    }

    /// <inheritdoc />
    public string Directory { get; }

    /// <inheritdoc />
    public IReadOnlyList<string> KnownLoadBalancedServers { get; }

    /// <summary>
    /// A sign-in with a user name and a password.
    /// </summary>
    public sealed class BasicSignInData : SignInData
    {
        public BasicSignInData(string directory, string username, string password, IReadOnlyList<string> knownLoadBalancedServers = null)
            : base(directory, knownLoadBalancedServers)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }

        public string Password { get; }
    }

    /// <summary>
    /// A sign-in with a token the directory issued (OpenID or a previous session).
    /// </summary>
    public sealed class TokenSignInData : SignInData
    {
        public TokenSignInData(string directory, string token, IReadOnlyList<string> knownLoadBalancedServers = null)
            : base(directory, knownLoadBalancedServers)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
