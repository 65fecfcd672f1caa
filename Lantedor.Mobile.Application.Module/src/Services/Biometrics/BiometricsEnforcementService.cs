using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Interfaces;
using Lantedor.Resources;
using Lantedor.Workspace.Events;
using Lantedor.Mobile.Application.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services.Biometrics;

/// <inheritdoc />
/// <summary>
/// BiometricsService handles the prompting of biometrics (Face Id/ Fingerprint) when wanted remotely on the Security Center and
/// when configured locally on the device to access the application.
/// </summary>
internal sealed class BiometricsEnforcementService : IBiometricsEnforcementService
{
    /// <summary>
    /// Time buffer for the auto-lock feature of biometrics in milliseconds. This buffer serves as a grace period before the authentication
    /// attempt is considered as failed and the auto-lock is activated.
    /// This is necessary because after the biometrics authentication prompt closes, it can take a few hundred milliseconds before
    /// the Maui of application state gets updated to GoToSleep to Running.
    /// The update time depends on the object loaded into memory at startup.
    /// A bigger buffer would be coupled directly with logoff delay operation but it would be caused by the authentication prompt...
    /// Having a slightly longer buffer is acceptable because the authentication prompt was a success !
    /// </summary>
    internal const int TimeBufferForAutoLockAuthenticationToProceedInMS = 2500;

    private readonly IBiometricsPersistentSettings _biometricsPersistentSettings;
    private readonly ILogger _logger;
    private readonly IBiometricsService _biometricsService;
    private readonly ITimeProvider _timeProvider;
    private readonly IAnalyticsService _analyticsService;
    private readonly UserSignInStatusUpdateEvent _userSignInStatusUpdateEvent;
    private readonly AppLifeCycleEvent _appLifeCycleEvent;
    private bool _isLoggedOn;
    /// <summary>
    /// MinValue means a resume with no recorded background entry is always past the lock delay.
    /// </summary>
    private DateTime _lastTimeAppWentToSleep = DateTime.MinValue;

    public BiometricsEnforcementService(IBiometricsPersistentSettings biometricsPersistentSettings,
        IBiometricsService biometricsService,
        ILogger<BiometricsEnforcementService> logger,
        ITimeProvider timeProvider,
        IAnalyticsService analyticsService,
        UserSignInStatusUpdateEvent userSignInStatusUpdateEvent,
        AppLifeCycleEvent appLifeCycleEvent)
    {
        _biometricsPersistentSettings = biometricsPersistentSettings;
        _analyticsService = analyticsService;
        _logger = logger;
        _biometricsService = biometricsService;
        _timeProvider = timeProvider;
        _userSignInStatusUpdateEvent = userSignInStatusUpdateEvent;
        _appLifeCycleEvent = appLifeCycleEvent;

        _userSignInStatusUpdateEvent.Subscribe(OnUserSignInStatusUpdateEvent);
        // Lifecycle handling is dispatched on the UI thread, where the biometric prompt is shown.
        _appLifeCycleEvent.Subscribe(OnApplicationLifeCycleEvent, EventThreadOption.UIThread);
    }

    /// <inheritdoc />
    /// <summary>
    /// Indicates whether biometrics authorization is enabled and available for this device.
    /// </summary>
    /// <returns><c>True</c> if biometrics can be used, false otherwise.</returns>
    public bool IsAvailable()
    {
        return _biometricsService.IsAvailable();
    }

    /// <inheritdoc />
    public bool GetAreBiometricsEnabled()
    {
        // Stored preference is ignored when the device cannot use biometrics.
        var areBiometricsEnabled = false;
        if (IsAvailable())
        {
            areBiometricsEnabled = _biometricsPersistentSettings.UseBiometrics;
        }
        return areBiometricsEnabled;
    }

    public async Task<BiometricsAuthenticationResult> AuthenticateAsync(BiometricsAuthenticationConfig? biometricsAuthenticationConfig = null)
    {
        // This failure result is returned when the service throws, so callers always get a result
        // and the attempt is always tracked.
        var biometricsAuthenticationResult = new BiometricsAuthenticationResult(false, ResourcesProvider.GetString("STE_LABEL_OPERATION_FAILED"));
        try
        {
            // Empty or whitespace title and reason fall back to localized defaults; the resume
            // path passes empty strings on purpose to get them.
            string promptTitle = string.IsNullOrWhiteSpace(biometricsAuthenticationConfig?.Title) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATION") : biometricsAuthenticationConfig.Title;
            string promptReason = string.IsNullOrWhiteSpace(biometricsAuthenticationConfig?.Reason) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATE_WITH_BIOMETRICS") : biometricsAuthenticationConfig.Reason;
            biometricsAuthenticationResult = await _biometricsService.AuthenticateAsync(new BiometricsAuthenticationConfig(promptTitle, promptReason, biometricsAuthenticationConfig?.AuthenticationResultReuseTimeSpan)).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while authenticating biometrics");
        }

        TrackEvent(biometricsAuthenticationResult);
        return biometricsAuthenticationResult;
    }

    private void OnApplicationLifeCycleEvent(AppLifeCycleStep lifecycleEvent)
    {
        switch (lifecycleEvent)
        {
            case AppLifeCycleStep.Resume:
                (OnApplicationResumeAsync()).OnException(exc => _logger.LogError(exc, "Exception thrown while handling app resume for Biometrics Enforcement")).FireAndForget();
                break;
            case AppLifeCycleStep.EnteredBackground:
                _lastTimeAppWentToSleep = _timeProvider.Now;
                break;
        }
    }

    /// <summary>
    /// Prompts for biometrics when the application resumes after the auto-lock delay and signs the user off when it fails.
    /// </summary>
    private async Task OnApplicationResumeAsync()
    {
        try
        {
            bool canPrompt = GetAreBiometricsEnabled() && _isLoggedOn;
            // Example: asleep at 10:00:00 with a 30 s lock delay, a resume at 10:00:31 prompts and
            // one at 10:00:20 does not.
            var wasInactiveLongEnough = _timeProvider.Now > _lastTimeAppWentToSleep + _biometricsPersistentSettings.AutomaticLock;
            if (canPrompt && wasInactiveLongEnough) // EVENT H : More seconds than the potentially configured auto lock delay that the app has been put in the sleep state (AutoLockBiometrics is also configured)
            {
                var authenticationResult = await AuthenticateAsync(new BiometricsAuthenticationConfig("", "", TimeSpan.FromMilliseconds(TimeBufferForAutoLockAuthenticationToProceedInMS)));
                TrackEvent(authenticationResult, "AutoLock evaluation on ApplicationResume");

                // A failed or cancelled prompt logs the user off and returns to sign-in without
                // automatic sign-in.
                if (authenticationResult.Authenticated == false)
                {
                    var pageParameters = new StartupParameters { Startup = false, AutoSignIn = false };
                    var logonService = InstanceResolver.Resolve<Lantedor.Mobile.Interfaces.Services.ILogonService>();
                    await logonService.LogoffManuallyAsync(pageParameters);
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while authenticating biometrics on resuming app");
        }
    }

    private void OnUserSignInStatusUpdateEvent(UserSignInStatus userSignInStatus)
    {
        _isLoggedOn = userSignInStatus == UserSignInStatus.LoggedOn;
    }

    /// <summary>
    /// Track the wanted origin method name with a looged result object. String
    /// </summary>
    /// <param name="result">Object.ToString converted</param>
    /// <param name="methodName">the calling method name</param>
    private void TrackEvent(object result, [System.Runtime.CompilerServices.CallerMemberName] string? methodName = "")
    {
        _analyticsService.TrackEvent("Biometrics " + methodName, new Dictionary<string, string> { { "Result", result.ToString() } });
    }

    public void Dispose()
    {
        _userSignInStatusUpdateEvent.Unsubscribe();
        _appLifeCycleEvent.Unsubscribe();
    }
}
