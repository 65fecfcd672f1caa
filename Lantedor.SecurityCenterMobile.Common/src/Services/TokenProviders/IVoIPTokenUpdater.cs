namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
/// Receives the new VoIP push token from the platform.
/// </summary>
public interface IVoIPTokenUpdater : ITokenUpdater
{
}
