using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Makes the logon information of one kind of sign-in data.
/// </summary>
public interface ILogonInfoCreator
{
    bool CanCreate(ISignInData signInData);

    LogonInfo Create(ISignInData signInData);
}
