/*
 * Turns user-name-and-password sign-in data into the mobile client's basic logon information,
 * carrying along the directory and the known load-balanced servers.
 */
using Lantedor.Mobile.Client;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Signs in with a user name and a password.
/// </summary>
public sealed class MobileBasicLogonInfoCreator : ILogonInfoCreator
{
    public bool CanCreate(ISignInData signInData) => signInData is SignInData.BasicSignInData;

    public LogonInfo Create(ISignInData signInData)
    {
        // The cast holds only for data that CanCreate accepted, as LogonInfoFactory checks first;
        // any other kind throws here.
        var basic = (SignInData.BasicSignInData)signInData;
        return new MobileBasicLogonInfo(basic.Directory, basic.Username, basic.Password, basic.KnownLoadBalancedServers);
    }
}
