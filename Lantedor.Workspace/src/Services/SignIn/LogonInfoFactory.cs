using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Hands the sign-in data to the first creator that knows its kind.
/// </summary>
public sealed class LogonInfoFactory : ILogonInfoFactory
{
    private readonly IEnumerable<ILogonInfoCreator> _creators;

    public LogonInfoFactory(IEnumerable<ILogonInfoCreator> creators)
    {
        _creators = creators;
    }

    /// <inheritdoc />
    public LogonInfo Create(ISignInData signInData)
    {
        var creator = _creators.FirstOrDefault(candidate => candidate.CanCreate(signInData))
            ?? throw new NotSupportedException($"No logon information is made from {signInData?.GetType().Name}");
        return creator.Create(signInData);
    }
}
