using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
///  Token update argument
/// </summary>
/// <param name="Id">The identity of the module exposing the token</param>
/// <param name="Context">The token context used for installing and uninstalling. Token context should prioritize the modules</param>
/// <param name="Token">The token</param>
public sealed record TokenUpdateArg(string Id, TokenContext Context, string? Token);
