namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

/// <summary>
/// Listens to the VoIP push notifications of incoming calls and hands them to the call service.
/// Resolved once at module start so that it listens from then on.
/// </summary>
public interface IVoIPPushNotificationListenerService
{
}
