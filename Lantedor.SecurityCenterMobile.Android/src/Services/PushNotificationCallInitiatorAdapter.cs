/*
 * Turns an Android launch bundle that came from a VoIP push into an incoming call. It checks that
 * the bundle is flagged as a call launch, deserializes the JSON VoIP payload, bootstraps the
 * application and hands a start request to the call initiator without awaiting it. A one-shot
 * Connected handler records whether the Security Center client has connected since construction,
 * and that flag is passed to bootstrap initialization. Failures after the Horizon guard are logged
 * rather than thrown.
 */
using Android.OS;
using Android.Telecom;
using Android.Telephony;
using AndroidX.Core.Telecom;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Android.Content;

using System;
using System.Linq;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    internal sealed class PushNotificationCallInitiatorAdapter : IPushNotificationCallInitiatorAdapter
    {
        private readonly IVoIPPushNotificationCallInitiator _callInitiator;
        private readonly ISerializationService _serializationService;
        private readonly IApplicationBootstrapService _applicationBootstrapService;
        private readonly Context _applicationContext;
        private readonly INavigationService _navigationService;
        private readonly IWorkspaceSecurityCenterClient _scClient;
        private readonly ILogger _logger;

        /// <summary>
        /// Set by the first Connected event and true from then on, because the handler unsubscribes
        /// itself.
        /// </summary>
        private bool _didAppSucceededToConnectAtLeastOnce;
        private readonly bool _isRunningOnHorizon;

        public PushNotificationCallInitiatorAdapter(
            IVoIPPushNotificationCallInitiator callInitiator,
            ISerializationService serializationService,
            IApplicationBootstrapService applicationBootstrapService,
            IApplicationContextProvider applicationContextProvider,
            INavigationService navigationService,
            IEnvironmentService environmentService,
            IWorkspaceSecurityCenterClient securityCenterClient,
            ILogger<PushNotificationCallInitiatorAdapter> logger)
        {
            _callInitiator = callInitiator;
            _serializationService = serializationService;
            _applicationBootstrapService = applicationBootstrapService;
            _applicationContext = applicationContextProvider.ApplicationContext;
            _navigationService = navigationService;
            _scClient = securityCenterClient;
            _scClient.Connected += OnConnectionSucceeded;
            _logger = logger;
            _isRunningOnHorizon = environmentService.IsHorizonEnvironmentActive();
        }

        private void OnConnectionSucceeded(object? sender, Mobile.Interfaces.Services.ConnectedEventArgs e)
        {
            _didAppSucceededToConnectAtLeastOnce = true;
            _scClient.Connected -= OnConnectionSucceeded;
        }


        public void Initialize(Bundle launchIntentExtras, bool isFromResume)
        {
            // This guard sits outside the try block, so in the Horizon environment its exception
            // reaches the caller instead of being logged.
            Guard.IsFalse(_isRunningOnHorizon, "GuardToRemoveWhenOfficialSipeliaSupportIsAddedInHorizon_PleaseAlsoAddBackPermissionsInManifest");

            try
            {
                if (launchIntentExtras is null)
                {
                    _logger.LogInformation("No launch bundle detected.");
                    return;
                }

                // A missing IsCallLaunch key reads as false, so only bundles that explicitly flag
                // a call go further.
                var isReallyCallLaunch = launchIntentExtras.GetBoolean("IsCallLaunch");

                if (!isReallyCallLaunch)
                {
                    _logger.LogInformation("Launch is not a call launch.");
                    return;
                }

                // we get the HashedCallId key from the data and use it as a unique Id for the call
                // we get the callId to make the sip call
                var connectionData = launchIntentExtras.ToAndroidWebRtcConnectionData();

                // The VoIP payload arrives as a JSON string inside the connection data; a
                // malformed payload throws here and ends up in the catch below.
                var incomingVoipPushCallPayload = _serializationService
                    .DeserializeObject<IncomingVoIPPushCallPayload>(connectionData.VoipPayload, SerializationFormat.Json);

                string callId = incomingVoipPushCallPayload.CallId;

                _logger.LogInformation($"Launch is a call launch : {incomingVoipPushCallPayload}.");

                // Runs before the call initiator is started; the second argument tells bootstrap
                // whether a connection had already succeeded at least once.
                _applicationBootstrapService.Initialize(true, _didAppSucceededToConnectAtLeastOnce);

                // The request pairs the Android connection's CallId with the CallId from the
                // payload, together with the caller, the SDP offer and whether the call is already
                // answered.
                var callRequest = new StartIncomingVoIPCallRequest(connectionData.CallId, callId,
                    incomingVoipPushCallPayload.Caller, incomingVoipPushCallPayload.Offer.Sdp, connectionData.IsCallAnswered);

                // Started without awaiting, so Initialize returns right away; a failure of the
                // asynchronous initialization is only logged by the OnException handler and never
                // reaches the surrounding catch.
                _callInitiator
                    .InitializeAsync(callRequest)
                    .OnException(ex =>
                    {
                        _logger.LogError(ex, "An error occurred while initializing the push notification call initialize");
                    })
                    .FireAndForget();

                // Navigation to the incoming call page happens only when bootstrap mode is
                // required and this call comes from a resume; navigation errors are logged through
                // the callback.
                if (_applicationBootstrapService.IsApplicationBootstrapModeRequired() && isFromResume)
                {
                    IncomingCallPageNavigationHelper.NavigateToIncomingCallPage(_navigationService, true, ex =>
                    {
                        _logger.LogError(ex, "An error occurred while navigating to IncomingCallPage");
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while parsing a push notification initialization.");
            }
        }
    }
}
