using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Resources;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Application = Microsoft.Maui.Controls.Application;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
	/// <summary>
	/// Prompts for the device's biometrics (Face Id / fingerprint). A success is given back again,
	/// without a new prompt, for the reuse time span the caller allows; re-prompting on resume is
	/// the biometrics enforcement service's part.
	/// </summary>
	public class BiometricsService : IBiometricsService
	{
		/// <summary>
		/// When the last prompt succeeded; MinValue until one does.
		/// </summary>
		private DateTime _lastAuthenticationSuccess = DateTime.MinValue;

		/// <summary>
		/// Gets if biometrics prompt is currently open
		/// </summary>
		public bool IsPromptingForBiometrics { get; private set; }

		/// <summary>
		/// Indicates if the fallback option was selected on the current biometrics prompt
		/// </summary>
		public bool FallbackRequested { get; private set; }

		public bool IsAvailable()
		{
			try
			{
				// Any status other than Available, and any exception, yields false, so callers
				// never see a partial answer.
				FingerprintAvailability availability = Task.Run(() => CrossFingerprint.Current.GetAvailabilityAsync(false)).GetAwaiter().GetResult();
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
		/// <param name="biometricsAuthenticationConfig">Prompt title and reason (defaults when empty), and how long a recent success is reused</param>
		/// <returns>Biometrics authentication result</returns>
		public async Task<BiometricsAuthenticationResult> AuthenticateAsync(BiometricsAuthenticationConfig biometricsAuthenticationConfig = null)
		{
			// A success within the allowed reuse time span is given back without prompting again.
			if (biometricsAuthenticationConfig?.AuthenticationResultReuseTimeSpan is TimeSpan reuseTimeSpan &&
				DateTime.Now - _lastAuthenticationSuccess <= reuseTimeSpan)
			{
				return new BiometricsAuthenticationResult(true);
			}

			// Stays null if the availability check or the prompt throws, which reads as a failure.
			FingerprintAuthenticationResult result = null;
			try
			{
				if (IsAvailable())
				{
					// Reset before each prompt so a fallback from an earlier prompt does not carry
					// over.
					FallbackRequested = false;
					IsPromptingForBiometrics = true;

					// User has biometrics set up, trigger biometrics authentication
					string promptMessage = string.IsNullOrWhiteSpace(biometricsAuthenticationConfig?.Title) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATION") : biometricsAuthenticationConfig.Title;
					string promptReason = string.IsNullOrWhiteSpace(biometricsAuthenticationConfig?.Reason) ? ResourcesProvider.GetString("STE_LABEL_AUTHENTICATE_WITH_BIOMETRICS") : biometricsAuthenticationConfig.Reason;

					// Get authentication request configuration
					AuthenticationRequestConfiguration authenticationRequestConfiguration = new AuthenticationRequestConfiguration(promptMessage, promptReason)
					{
						AllowAlternativeAuthentication = true,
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

			if (result?.Authenticated == true)
			{
				_lastAuthenticationSuccess = DateTime.Now;
			}

			return new BiometricsAuthenticationResult(result?.Authenticated == true, result?.ErrorMessage);
		}
	}
}
