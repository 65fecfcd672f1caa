using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Events;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// It is our app's responsibility to register.
/// </summary>
internal sealed class PushNotificationRegistrationService : IPushNotificationService
{
    /// <summary>
    /// Placeholder sent as the VoIP token until a real one arrives, so a registration can go out on
    /// a push token alone.
    /// </summary>
    private const string UnknownVoIPTokenToken = "UnknownVoIPToken";

    private readonly IPushNotificationsManager _pushNotificationsManager;
    private readonly INativePushNotificationService _nativePushNotificationService;
    private readonly IMobileDeviceRegistrationService _mobileDeviceRegistrationService;
    private readonly IAppInfoService _appInfoService;
    private readonly IEnvironmentService _environmentService;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly ILogger _logger;

    /// <summary>
    /// Event raised when we receive information about one push notification; containing both the notification content AND our local process assessment.
    /// </summary>
    public event EventHandler<INotificationResult> PushNotificationResultReceived;

    /// <summary>
    /// Stays null until the first push token arrives, and nothing is sent to the server before
    /// then.
    /// </summary>
    private string _pushToken = null;
    private string _voipToken = UnknownVoIPTokenToken;

    public PushNotificationRegistrationService(
        IPushNotificationsManager pushNotificationsManager,
        INativePushNotificationService nativePushNotificationService,
        IMobileDeviceRegistrationService mobileDeviceRegistrationService,
        IAppInfoService appInfoService,
        IEnvironmentService environmentService,
        IDeviceInfoService deviceInfoService,
        ILogger<PushNotificationRegistrationService> logger,
        RegisterPushTokenEvent registerPushTokenEvent,
        OfflineNotificationReceivedEvent offlineNotificationReceivedEvent)
    {
        _pushNotificationsManager = pushNotificationsManager;
        _nativePushNotificationService = nativePushNotificationService;
        _mobileDeviceRegistrationService = mobileDeviceRegistrationService;
        _appInfoService = appInfoService;
        _environmentService = environmentService;
        _deviceInfoService = deviceInfoService;
        _logger = logger;

        // Offline notifications come in through the event aggregator and are re-raised through
        // PushNotificationResultReceived.
        offlineNotificationReceivedEvent.Subscribe(OnPushNotificationResultReceived);

        // When the manager asks for a reset, the native token is refreshed, and the new token
        // comes back through the register event below.
        _pushNotificationsManager.ResetRegistrationTokenEvent += OnResetRegistrationToken;
        registerPushTokenEvent.Subscribe(OnRegisterPushTokenEvent);
    }

    /// <inheritdoc/>
    public Task UnregisterDeviceFromPushNotificationsAsync()
    {
        return UnregisterLastRegistrationAsync();
    }

    /// <inheritdoc/>
    public bool AreRemoteNotificationsEnabled()
    {
        return _nativePushNotificationService.AreRemoteNotificationsEnabled();
    }

    /// <inheritdoc/>
    public Task RefreshPushHandleTokenAsync()
    {
        return _nativePushNotificationService.RefreshPushHandleTokenAsync();
    }

    /// <summary>
    /// Errors are logged and never rethrown, so unregistering cannot make the caller fail.
    /// </summary>
    private async Task UnregisterLastRegistrationAsync()
    {
        try
        {
            var registrationId = _pushNotificationsManager.LastRegisrationId;
            // Am empty registration ID is not a problem, it means that we were not able to connect to our push service
            //  to get a registration ID.  In such a case, there is no point in attempting an un-registration.
            //  Also, the non-existence of an un-registration end-point in the GWEB (REST API) means that if
            //  we attempt an un-registration using an empty ID, it will get rejected with a BadRequest( 400 ).
            //  We would rather avoid any preventable error in the logs.
            if (!string.IsNullOrEmpty(registrationId))
            {
                var tokenObfuscated = registrationId.Obfuscate();
                _logger.LogInformation($"Unregistering device for push notification. Registration id: {tokenObfuscated}");
                await _pushNotificationsManager.UnregisterNotificationHandleAsync(registrationId);
            }
            else
            {
                _logger.LogInformation("Skipping unregistration from push notifications. Registration id is empty");
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, $"Unable to unregister device to push notification");
        }
    }

    private void OnPushNotificationResultReceived(OfflineNotificationReceivedEventArgs offlineNotificationReceivedEventArgs)
    {
        PushNotificationResultReceived?.Invoke(offlineNotificationReceivedEventArgs.OfflineNotification,
            offlineNotificationReceivedEventArgs.NotificationResult);
    }

    /// <summary>
    /// A token event for either kind always re-sends both tokens together. Until a VoIP token
    /// arrives, the placeholder goes with the push token.
    /// </summary>
    private void OnRegisterPushTokenEvent(RegisterPushTokenArgs registerPushTokenArgs)
    {
        switch (registerPushTokenArgs.TokenContext)
        {
            case TokenContext.PushToken:
                _pushToken = registerPushTokenArgs.Token;
                // Android has no separate VoIP token, so the push token is used for both. A later
                // VoIP event would still overwrite it.
                if (_deviceInfoService.DeviceOS == DeviceOS.Android)
                {
                    _voipToken = _pushToken;
                }
                break;
            case TokenContext.VoIPPushToken:
                _voipToken = registerPushTokenArgs.Token;
                break;
        }

        // A VoIP token that arrives before any push token is only stored. It is sent later with
        // the first push token.
        if (!string.IsNullOrEmpty(_pushToken))
        {
            // The send is not awaited, so two quick events can send two registrations. Each one
            // carries the tokens read at the time of its own event.
            SendRegistrationAsync(_pushToken, _voipToken).FireAndForget();
        }
    }

    private async Task SendRegistrationAsync(string pushToken, string voipToken)
    {
        try
        {
            var registration = CreatePushNotificationRegistration(pushToken, voipToken);
            await _pushNotificationsManager.RegisterNotificationHandleAsync(registration);
        }
        catch (Exception e)
        {
            _logger.LogError(e, $"Unable to register device to push notification");
        }
    }

    /// <summary>
    /// This is an async void event handler, so the catch is the only thing stopping a refresh
    /// failure from escaping to the synchronization context.
    /// </summary>
    private async void OnResetRegistrationToken(object sender, PushNotificationRegistration pushNotificationRegistration)
    {
        try
        {
            // We want to register again (eventually) if we CAN.
            // So, we need to reset the push handle token.
            await _nativePushNotificationService.RefreshPushHandleTokenAsync();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to refresh push handle token");
        }
    }

    private PushNotificationRegistration CreatePushNotificationRegistration(string pushToken, string voipToken)
    {
        var pushNotificationRegistration = new PushNotificationRegistration
        (
            _deviceInfoService.DeviceOS == DeviceOS.iOS ? PushNotificationServiceType.Apns : PushNotificationServiceType.Gcm,
            _mobileDeviceRegistrationService.RegistrationInfo.UniqueDeviceId,
            pushToken,
            _appInfoService.PackageName,
            voipToken,
            _environmentService.IsActive(CoreEnvironment.E2ETest)
        );

        return pushNotificationRegistration;
    }
}
