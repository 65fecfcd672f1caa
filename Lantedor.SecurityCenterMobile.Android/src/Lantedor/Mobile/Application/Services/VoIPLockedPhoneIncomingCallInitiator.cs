/*
 * Incoming-call controller for a locked phone that forwards call details, answer and decline to
 * the Android native call service. On decline it starts closing all modals without waiting and
 * then declines the call, so the decline does not wait for navigation.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Platforms.Android.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

sealed class VoIPLockedPhoneIncomingCallInitiator : IVoIPIncomingCallController
{
    private readonly IAndroidNativeCallService _nativeCallService;
    private readonly INavigationService _navigationService;
    private readonly ILogger _logger;

    /// <summary>
    /// Set by callers; nothing in this class reads it.
    /// </summary>
    public bool IsCallAnswered { get; set; }

    public VoIPLockedPhoneIncomingCallInitiator(IAndroidNativeCallService nativeCallService,
                                                INavigationService navigationService,
                                                ILogger<VoIPLockedPhoneIncomingCallInitiator> logger)
    {
        _nativeCallService = nativeCallService;
        _navigationService = navigationService;
        _logger = logger;
    }

    public WebRtcCallDetails GetCallDetails()
    {
        return _nativeCallService.GetCallDetails();
    }


    public void PerformAnswer()
    {
        _nativeCallService.AnswerFromLockedScreen();
    }

    public void PerformDecline()
    {
        // CloseAllModalAsync is started but not awaited, and an exception from it is only logged;
        // DeclineFromLockedScreen runs at once, possibly before the modals have closed.
        _navigationService.CloseAllModalAsync()
                          .OnException(err =>
                          {
                              _logger.LogError(err, "An error occurred while closing all modals after a rejected call");
                          })
                          .FireAndForget();
        _nativeCallService.DeclineFromLockedScreen();
    }
}
