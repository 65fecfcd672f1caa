using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Signs the client in to and out of a directory.
/// </summary>
public interface IRestSignInService
{
    Task<SignInResult> SignInAsync(ISignInData signInData, CancellationTokenSource cancellationTokenSource);

    Task SignOutAsync(SignOutMethod signOutMethod);
}
