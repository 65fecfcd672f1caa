using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Provides methods to manage the <see cref="TokenInfo"/> persistence.
/// </summary>
public interface ISignInInfoTokenService
{
    /// <summary>
    /// Gets a <see cref="TokenInfo"/>.
    /// </summary>
    /// <param name="signInInfo">The sign in info cache key by which the token info will be retrieved from the secure storage.</param>
    /// <returns>Returns a <see cref="TokenInfo"/> or null if it does not exist.</returns>
    Task<TokenInfo> GetTokenInfoAsync(SignInInfo signInInfo);

    /// <summary>
    /// Stores a <see cref="TokenInfo"/>.
    /// </summary>
    /// <param name="signInInfo">The sign in info cache key by which the token info will be stored from the secure storage.</param>
    /// <param name="newTokenInfo">The new <see cref="TokenInfo"/> to persist, it overrides existing <see cref="TokenInfo"/>.</param>
    /// <returns>Ending task.</returns>
    Task StoreTokenInfoAsync(SignInInfo signInInfo, TokenInfo newTokenInfo);

    /// <summary>
    /// Removes a <see cref="TokenInfo"/>.
    /// </summary>
    /// <param name="signInInfo">The sign in info cache key by which the token info will be removed from the secure storage.</param>
    /// <returns>Ending task.</returns>
    Task RemoveTokenInfoAsync(SignInInfo signInInfo);
}
