/*
 * Turns token sign-in data into the mobile client's token logon information, carrying along the
 * directory and the known load-balanced servers.
 */
using Lantedor.Mobile.Client;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Signs in with a token.
/// </summary>
public sealed class MobileTokenLogonInfoCreator : ILogonInfoCreator
{
    public bool CanCreate(ISignInData signInData) => signInData is SignInData.TokenSignInData;

    public LogonInfo Create(ISignInData signInData)
    {
        // The cast holds only for data that CanCreate accepted; LogonInfoFactory asks CanCreate
        // before calling this.
        var token = (SignInData.TokenSignInData)signInData;
        return new MobileTokenLogonInfo(token.Directory, token.Token, token.KnownLoadBalancedServers);
    }
}
