namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
/// Receives the new push notification token from the platform.
/// </summary>
public interface IPushNotificationTokenUpdater : ITokenUpdater
{
}
