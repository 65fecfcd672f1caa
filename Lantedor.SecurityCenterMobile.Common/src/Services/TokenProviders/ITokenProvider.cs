using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
/// Supplies a token for one context and raises TokenUpdated when it changes.
/// </summary>
public interface ITokenProvider
{
    /// <summary>
    /// Unique ID to identify the provider
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Token provider's context
    /// </summary>
    TokenContext Context { get; }

    /// <summary>
    /// To get the current token
    /// </summary>
    Task<string> GetCurrentTokenAsync();

    /// <summary>
    /// Raised when the provider's token changes after it was first read.
    /// </summary>
    event Action<TokenUpdateArg> TokenUpdated;
}
