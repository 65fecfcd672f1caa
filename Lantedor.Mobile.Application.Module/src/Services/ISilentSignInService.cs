using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Signs in with stored credentials and no user interaction; check VerifyCanSilentSignInAsync
/// first.
/// </summary>
public interface ISilentSignInService
{
    Task SignInAsync();

    /// <summary>
    /// Verifies whether the client can silently sign in.
    /// </summary>
    /// <returns>True, if client can silently sign in.</returns>
    Task<bool> VerifyCanSilentSignInAsync();
}
