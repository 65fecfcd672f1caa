using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Interfaces.Pages.Startup;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Application = Xamarin.Forms.Application;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
	/// <summary>
	/// Tracks sign-in state and lifecycle events so it can re-prompt for biometrics when the app
	/// returns after inactivity; Dispose removes the event subscriptions made in the constructor.
	/// </summary>
	public class BiometricsService : IBiometricsService, IDisposable
	{
		private readonly IPersistentSettingsService _persistentSettingsService;
		private readonly IEventAggregator _eventAggregator;

		/// <summary>
		/// Set and cleared only by the logon/logoff events; resume prompts are skipped while false.
		/// </summary>
		private bool _isLoggedOn = false;

		/// <summary>
		/// Gets if biometrics prompt is currently open
		/// </summary>
		public bool IsPromptingForBiometrics { get; private set; }

		/// <summary>
		/// Indicates if the fallback option was selected on the current biometrics prompt
		/// </summary>
		public bool FallbackRequested { get; private set; }

		/// <summary>
		/// Gets if user has biometrics enabled
		/// </summary>
		public bool BiometricsAreEnabled
		{
			get
			{
				return _persistentSettingsService.UseBiometrics;
			}
		}

		private bool IsResumeLifeCycleStep(AppLifeCycleStep lifecycleStep)
		{
			return lifecycleStep == AppLifeCycleStep.Resume;
		}

		public BiometricsService(IPersistentSettingsService persistentSettingsService, IEventAggregator eventAggregator)
		{
			_persistentSettingsService = persistentSettingsService;
			_eventAggregator = eventAggregator;
			_eventAggregator.GetEvent<UserLoggedOnEvent>().Subscribe(OnUserLoggedOnEvent);
			_eventAggregator.GetEvent<UserLoggedOffEvent>().Subscribe(OnUserLoggedOffEvent);
			// The filter limits delivery to Resume steps, and the handler runs on the UI thread
			// because it may show a prompt and navigate.
			_eventAggregator.GetEvent<AppLifeCycleEvent>().Subscribe(OnApplicationResume, EventAggregator.CallOnUIThread, keepSubscriberReferenceAlive: true, filter: IsResumeLifeCycleStep);
		}

		public async Task<bool> IsAvailableAsync()
		{
			try
			{
				// Any status other than Available, and any exception, yields false, so callers
				// never see a partial answer.
				FingerprintAvailability availability = await CrossFingerprint.Current.GetAvailabilityAsync(false).ConfigureAwait(false);
				if (availability == FingerprintAvailability.Available)
				{
					return true;
				}
				Application.Current.Trace("BiometricsService", "Debug", "Biometrics not available", $"Availability: {availability}");
			}
			catch (Exception exception)
			{
				Application.Current.Trace("Error while verifying Biometrics availability", exception);
			}

			return false;
		}

		/// <summary>
		/// Triggers biometrics prompt
		/// </summary>
		/// <param name="message">Prompt message</param>
		/// <param name="reason">Prompt reason</param>
		/// <param name="allowAlternativeAuthentication"> Indicates if prompts allows alternative authentication</param>
		/// <param name="overrideAuthenticationRequestConfiguration"> Overrides default prompt configuration</param>
		/// <returns>Biometrics authentication result</returns>
		public async Task<FingerprintAuthenticationResult> AuthenticateAsync(string message = "", string reason = "", bool allowAlternativeAuthentication = true, AuthenticationRequestConfiguration overrideAuthenticationRequestConfiguration = null)
		{
			// Stays null if the availability check or the prompt throws, so callers must handle a
			// null result.
			FingerprintAuthenticationResult result = null;
			try
			{
				if (await IsAvailableAsync().ConfigureAwait(false))
				{
					// Reset before each prompt so a fallback from an earlier prompt does not carry
					// over.
					FallbackRequested = false;
					IsPromptingForBiometrics = true;

					// User has biometrics set up, trigger biometrics authentication
					string promptMessage = string.IsNullOrWhiteSpace(message) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATION") : message;
					string promptReason = string.IsNullOrWhiteSpace(reason) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATE_WITH_BIOMETRICS") : reason;

					// Get authentication request configuration
					AuthenticationRequestConfiguration authenticationRequestConfiguration = overrideAuthenticationRequestConfiguration ?? new AuthenticationRequestConfiguration(promptMessage, promptReason)
					{
						AllowAlternativeAuthentication = allowAlternativeAuthentication,
						FallbackTitle = ResourcesProvider.GetString("STE_LABEL_USE_PASSWORD"),
					};

					result = await CrossFingerprint.Current.AuthenticateAsync(authenticationRequestConfiguration).ConfigureAwait(false);

					if (result.Status == FingerprintAuthenticationResultStatus.FallbackRequested)
					{
						FallbackRequested = true;
					}
				}
				else
				{
					result = new FingerprintAuthenticationResult()
					{
						ErrorMessage = ResourcesProvider.GetString("STE_LABEL_BIOMETRICS_NOT_AVAILABLE"),
						Status = FingerprintAuthenticationResultStatus.NotAvailable
					};
				}
			}
			catch (Exception exception)
			{
				Application.Current.Trace("Error while authenticating biometrics", exception);
			}
			finally
			{
				// True only when a prompt was actually started, so the one-second delay is skipped
				// when biometrics are unavailable.
				if (IsPromptingForBiometrics)
				{
					// Gives the user a chance to react to the dialog before biometrics continues
					await Task.Delay(1000);
				}
				IsPromptingForBiometrics = false;
			}

			return result;
		}

		/// <summary>
		/// async void because it is an event handler; the catch below is the only thing keeping an
		/// exception here from reaching the caller's context.
		/// </summary>
		private async void OnApplicationResume(AppLifeCycleStep lifecycleStep)
		{
			try
			{
				// Skipped while a prompt is already open, so a resume caused by the system dialog
				// itself does not stack a second prompt.
				bool canPrompt = BiometricsAreEnabled && !IsPromptingForBiometrics && _isLoggedOn;
				// Example: last active at 10:00 with an automatic lock of 5 minutes means a resume
				// must come after 10:05 to prompt.
				bool wasInactiveLongEnough = DateTime.Now > _persistentSettingsService.LastActive + _persistentSettingsService.AutomaticLock;

				if (canPrompt && wasInactiveLongEnough)
				{
					// Gives the user a chance for a smooth transition between the Biometrics prompt and the App
					await Task.Delay(1000);

					FingerprintAuthenticationResult biometricsResult = await AuthenticateAsync();
					// A null result (an exception in AuthenticateAsync), a cancel and a fallback
					// all count as failure and sign the user out.
					if (biometricsResult?.Authenticated != true)
					{
						// If we can't authenticate proceed to log off, app cannot be used without biometrics validating the user as he/she may not be logged in any more
						Parameters pageParameters = new Parameters()
						{
							Startup = false,
							AutoSignIn = false,
							BiometricsEnterPasswordRequested = true
						};
						await InstanceResolver<ILogonService>.Resolve().LogoffManuallyAsync(pageParameters);
					}
				}
			}
			catch (Exception exception)
			{
				Application.Current.Trace("An error has occurred while authenticating biometrics on resuming app", exception);
			}
		}

		private void OnUserLoggedOnEvent()
		{
			_isLoggedOn = true;
		}

		private void OnUserLoggedOffEvent()
		{
			_isLoggedOn = false;
		}

		public void Dispose()
		{
			_eventAggregator.GetEvent<UserLoggedOnEvent>().Unsubscribe(OnUserLoggedOnEvent);
			_eventAggregator.GetEvent<UserLoggedOffEvent>().Unsubscribe(OnUserLoggedOffEvent);
			_eventAggregator.GetEvent<AppLifeCycleEvent>().Unsubscribe(OnApplicationResume);
		}
	}
}
