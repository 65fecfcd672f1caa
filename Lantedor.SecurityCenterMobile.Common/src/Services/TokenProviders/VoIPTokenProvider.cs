using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
/// Voip token Provider
/// </summary>
internal sealed class VoIPTokenProvider : ITokenProvider, IVoIPTokenUpdater
{
    ///<inheritdoc/>
    public string Id => "{ac1fb852-da89-4a8e-842b-2f6f85e8091d}";

    ///<inheritdoc/>
    public TokenContext Context => TokenContext.Voip;

    ///<inheritdoc/>
    public event Action<TokenUpdateArg>? TokenUpdated;

    /// <summary>
    /// This method is not used.
    /// </summary>
    /// <returns>Return an empty string</returns>
    public Task<string> GetCurrentTokenAsync()
    {
        //There is no API for fetching the current voip token
        return Task.FromResult<string>(string.Empty);
    }

    ///<inheritdoc/>
    public void Update(string? token)
    {
        // Voip tokens arrive only through Update, since GetCurrentTokenAsync always returns empty;
        // a null token is passed through to subscribers.
        TokenUpdated?.Invoke(new TokenUpdateArg(Id, Context, token));
    }
}
