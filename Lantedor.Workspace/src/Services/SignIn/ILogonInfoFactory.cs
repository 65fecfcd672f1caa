using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Makes the logon information the client signs in with.
/// </summary>
public interface ILogonInfoFactory
{
    LogonInfo Create(ISignInData signInData);
}
