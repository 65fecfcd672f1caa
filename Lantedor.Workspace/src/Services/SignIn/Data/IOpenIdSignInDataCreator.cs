using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Services.SignIn.Options.Methods;

namespace Lantedor.Workspace.Services.SignIn.Data;

/// <summary>
/// Signs the user in to an OpenID provider and gives the token the directory is signed in with.
/// </summary>
public interface IOpenIdSignInDataCreator
{
    Task<SignInData> CreateFromAsync(OpenIdSignInOption option, IOidcBrowser browser, CancellationToken cancellationToken);
}
