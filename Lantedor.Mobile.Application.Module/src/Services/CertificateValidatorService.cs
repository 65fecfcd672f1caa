/*
 * Caches the TLS certificate details that the security center client reports for each host, and
 * checks them against their validity dates, the trusted-root-only logon setting and the thumbprint
 * saved for that host in application settings. When DelayValidation is false, the event handler
 * decides at once and logs off a signed-in session when the certificate fails. When it is true,
 * the handler accepts every certificate, and the decision moves to the delegate from
 * GetCertificateValidationDelegate. That delegate shows alerts or the untrusted-server page and
 * saves the accepted thumbprint. The cache is static, so every instance shares it, and its keys
 * are DNS hosts.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Application.Pages.Login.ViewModels;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.SecurityCenterClient;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Security;
using System.Threading.Tasks;
using ResourcesProvider = Lantedor.Resources.ResourcesProvider;

namespace Lantedor.Mobile.Application.Services
{
    public sealed class CertificateValidatorService : ICertificateValidatorService
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly INavigationService _navigationService;
        private readonly ILogonPersistentSettings _logonPersistentSettings;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly ILogger _logger;
        private readonly IApplicationPersistentSettings _applicationPersistentSettings;
        private static readonly char[] UrlCharacterToTrim = { '/', ' ', '\\' };
        /// <summary>
        /// The comparer ignores case, so "Server01" and "server01" share one entry. Only the
        /// validation event handler writes to this cache; thumbprint checks and the dialog flow
        /// read it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CertificateValidationData> _certificates = new ConcurrentDictionary<string, CertificateValidationData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// When true, the event handler marks every certificate valid and only caches it. The real
        /// decision is then made when the validation delegate runs.
        /// </summary>
        public bool DelayValidation { get; set; }

        public CertificateValidatorService(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService,
            INavigationService navigationService, ILogonPersistentSettings logonPersistentSettings,
            IApplicationPersistentSettings applicationPersistentSettings,
            IDeviceInfoService deviceInfoService,
            ILogger<CertificateValidatorService> logger)
        {
            _workspaceSecurityCenterClient = scClient;
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _logonPersistentSettings = logonPersistentSettings;
            _applicationPersistentSettings = applicationPersistentSettings;
            _deviceInfoService = deviceInfoService;
            _logger = logger;
            // Subscribing in the constructor means every certificate the client reports from then
            // on is cached and, unless validation is delayed, checked.
            _workspaceSecurityCenterClient.CertificateValidationRequested += OnScClientOnCertificateValidationRequested;
        }

        #region ICertificateValidatorService Members

        /// <summary>
        /// Returns true only when the host has cached data whose thumbprint equals the given one.
        /// An unknown host or a null cached thumbprint gives false, and a malformed URL throws in
        /// GetHostFromUrl.
        /// </summary>
        public bool ValidateThumbprint(string certificateUrl, string thumbprint)
        {
            var host = GetHostFromUrl(certificateUrl);
            if (_certificates.TryGetValue(host, out var certificateValidationData))
            {
                return certificateValidationData.Thumbprint?.Equals(thumbprint) ?? false;
            }

            return false;
        }
        #endregion ICertificateValidatorService Members

        public Func<string, Task<bool>> GetCertificateValidationDelegate()
        {

            return GetCertificateValidationDelegate(new CertificateValidationArgs());
        }

        /// <summary>
        /// The returned delegate captures the given args, so every call it makes to the dialog flow
        /// uses the same prompting options.
        /// </summary>
        public Func<string, Task<bool>> GetCertificateValidationDelegate(CertificateValidationArgs certificateValidationArgs)
        {
            return serverUrl => AskForCertificateValidationAsync(serverUrl, certificateValidationArgs);
        }

        private string GetHostFromUrl(string url)
        {
            url = url.Trim(UrlCharacterToTrim);
            if (!url.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                url = "https://" + url;
            }

            Guard.IsTrue(Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute), "Malformed Uri for certificate pinning " + url);
            var uri = new Uri(url);
            return uri.DnsSafeHost;
        }

        /// <summary>
        /// Checks run in this order: not yet effective or already expired gives TimeNotValid. Any
        /// SSL policy error while only trusted roots are allowed gives NotRooted. A host with no
        /// saved thumbprint gives Ok on first use. A changed thumbprint gives Ok only for a rooted,
        /// non-self-signed certificate with no errors, and CertificateNeedsPermission otherwise. An
        /// unchanged thumbprint gives Ok. When the trusted-root setting is off, policy errors alone
        /// do not reject a certificate.
        /// </summary>
        private ValidationOutcome ValidateCertificate(string host, CertificateValidationData certificateData)
        {
            var serverConnectionInformations = _applicationPersistentSettings.ServerConnectionInfo;
            // The host is lower-cased before it is looked up in the saved server map.
            host = host.ToLowerInvariant();
            if (certificateData.EffectiveDate > DateTime.Now)
            {
                _logger.LogDebug("Certificate validation callback details: {certificateData}", certificateData.ToString());
                return ValidationOutcome.TimeNotValid;
            }

            if (certificateData.ExpirationDate <= DateTime.Now)
            {
                _logger.LogDebug("Certificate validation callback details: {certificateData}", certificateData.ToString());
                return ValidationOutcome.TimeNotValid;
            }

            if (_logonPersistentSettings.AllowTrustedRootCertificatesOnly && certificateData.Errors != SslPolicyErrors.None)
            {
                _logger.LogDebug("Certificate validation callback details: {certificateData}", certificateData.ToString());
                return ValidationOutcome.NotRooted;
            }

            // A key that is present but maps to null counts as having no saved certificate, so
            // such a host is treated as new.
            var haveSavedCertificate = serverConnectionInformations.ContainsKey(host) &&
                                       serverConnectionInformations[host] is not null;

            if (!haveSavedCertificate)
            {
                _logger.LogDebug("New server {serverUrl}, no saved certificate yet", host);
                return ValidationOutcome.Ok;
            }

            // The thumbprint comparison ignores case. The saved thumbprint is not changed here;
            // only the dialog flow updates it.
            var certificateChanged = !serverConnectionInformations[host].CertificateThumbprint.Equals(certificateData.Thumbprint, StringComparison.OrdinalIgnoreCase);
            if (certificateChanged)
            {
                // Example: a server whose certificate was renewed by a public CA, with no policy
                // errors, passes silently. A new self-signed certificate needs the user's
                // permission.
                if (!IsCertificateSelfSigned(certificateData) && certificateData.Errors == SslPolicyErrors.None)
                {
                    _logger.LogDebug("A changed certificate for {serverUrl} was trusted because it's rooted", host);
                    return ValidationOutcome.Ok;
                }

                _logger.LogDebug("Certificate validation callback details: {certificateData}", certificateData.ToString());
                return ValidationOutcome.CertificateNeedsPermission;
            }
            return ValidationOutcome.Ok;
        }

        /// <summary>
        /// On Windows, a certificate counts as self-signed when its issuer and subject names match
        /// and its chain has at most one element. Other platforms use the IsSelfSigned check on the
        /// data.
        /// </summary>
        private bool IsCertificateSelfSigned(CertificateValidationData certificateData)
        {
            if (_deviceInfoService.DeviceOS == DeviceOS.Windows)
            {
                return certificateData.IssuerName == certificateData.SubjectName && certificateData.ChainElements.Count() <= 1;
            }

            return certificateData.IsSelfSigned();
        }

        /// <summary>
        /// Relies on the event handler having already cached the certificate for this host.
        /// Outright rejections show an alert and return false. A certificate that needs permission
        /// either returns false silently or asks the user on the untrusted-server page. Every
        /// accepted path ends by saving the certificate's thumbprint for the host.
        /// </summary>
        private async Task<bool> AskForCertificateValidationAsync(string serverUrl, CertificateValidationArgs certificateValidationArgs)
        {
            var host = GetHostFromUrl(serverUrl);
            // No cached entry means the client never reported a certificate for this host, so the
            // login is cancelled.
            if (!_certificates.TryGetValue(host, out var certificateData))
            {
                var message = string.Format(ResourcesProvider.GetString("STR_NO_CERTIFICATE_RECEIVED"), host);
                var details = ResourcesProvider.GetString("STR_CERTIFICATE_NOT_TRUSTED");
                await _pageDialogService.DisplayAlertAsync(message, details, ResourcesProvider.GetString("STR_CANCEL_LOGIN"));
                _logger.LogInformation("Could not connect: {details} - {serverUrl}", details, serverUrl);
                return false;
            }


            var validationResult = ValidateCertificate(host, certificateData);
            if (validationResult == ValidationOutcome.NotRooted)
            {
                var message = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_IDENTITY_NOT_TRUSTED"), host);
                // The two newline arguments fill line-break placeholders in the localized text.
                var details = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_NOT_ISSUED_BY_TRUSTED"), Environment.NewLine, Environment.NewLine);
                await _pageDialogService.DisplayAlertAsync(message, details, ResourcesProvider.GetString("STR_CANCEL_LOGIN"));
                _logger.LogInformation("Could not connect: {details}", details);
                return false;
            }

            if (validationResult == ValidationOutcome.TimeNotValid)
            {
                var message = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_IDENTITY_NOT_TRUSTED"), host);
                // The validity period is included so the user can see why the time check failed.
                var details = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_EXPIRED"),
                    Environment.NewLine, Environment.NewLine, certificateData.EffectiveDate, certificateData.ExpirationDate);
                await _pageDialogService.DisplayAlertAsync(message, details, ResourcesProvider.GetString("STR_CANCEL_LOGIN"));
                _logger.LogInformation("Could not connect: {details}", details);
                return false;
            }

            if (validationResult == ValidationOutcome.CertificateNeedsPermission)
            {
                // Callers that turn off prompting get a silent refusal instead of the
                // untrusted-server page.
                if (!certificateValidationArgs.PromptForUntrustedServers)
                {
                    return false;
                }

                var untrustedServerDetails = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_PROBLEM"), host);
                var untrustedServerPageParameters = new UntrustedServerPageParameters
                {
                    CertificateDetails = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_ISSUER_DETAILS"), certificateData.IssuerName, Environment.NewLine,
                        Environment.NewLine, certificateData.EffectiveDate, certificateData.ExpirationDate, Environment.NewLine),
                    Title = string.Format(ResourcesProvider.GetString("STR_CERTIFICATE_CAUSED_BY_ATTACKER"), untrustedServerDetails)
                };

                // The page returns the user's choice as a bool. False ends the flow without saving
                // the thumbprint.
                var serverCertificatePermissionResult = await _navigationService.NavigateAsyncWithResult<bool>(Pages.Pages.UntrustedServer.Id, untrustedServerPageParameters);
                var proceed = serverCertificatePermissionResult.Result;
                _logger.LogInformation("{untrustedServer} Proceed = {proceed}", untrustedServerDetails, proceed);
                if (!proceed)
                {
                    return false;
                }
            }

            //Update the sirver dictionary 
            var serverConnectionInformations = _applicationPersistentSettings.ServerConnectionInfo;

            // A saved thumbprint that matches returns at once without writing settings. A
            // different one is removed and then re-added with the new thumbprint.
            if (serverConnectionInformations.TryGetValue(host, out var serverConnectionInformation))
            {
                if (certificateData.Thumbprint.Equals(serverConnectionInformation.CertificateThumbprint))
                {
                    return true;
                }

                serverConnectionInformations.Remove(host);
            }

            serverConnectionInformations.Add(host, new ServerConnectionInfo { CertificateThumbprint = certificateData.Thumbprint });
            // The changed map is assigned back to the settings property, so the setter receives
            // the updated entries.
            _applicationPersistentSettings.ServerConnectionInfo = serverConnectionInformations;
            _logger.LogDebug("Updated server certificate for {serverUrl}", serverUrl);
            return true;

        }

        /// <summary>
        /// Runs for each certificate the client reports. It stores the latest data for the host,
        /// replacing any older entry, so later thumbprint checks and dialogs see the newest
        /// certificate. It then either defers the decision or validates at once.
        /// </summary>
        private void OnScClientOnCertificateValidationRequested(object sender, ValidateCertificateEventArgs validateCertificateEventArgs)
        {
            var url = validateCertificateEventArgs.ServerUrl;
            var host = GetHostFromUrl(url);
            if (!_certificates.ContainsKey(host))
            {
                // The null-conditional chain falls back to "Unknown" when any part of the issuer
                // information is missing.
                var iss = validateCertificateEventArgs?.CertificateValidatationData?.Certificate?.IssuerName?.Name ?? "Unknown";
                _logger.LogInformation("Certificate validation requested for Certificate = {host}", iss);
            }
            _certificates.AddOrUpdate(host, validateCertificateEventArgs.CertificateValidatationData, (key, value) => validateCertificateEventArgs.CertificateValidatationData);
            if (DelayValidation)
            {
                validateCertificateEventArgs.IsValid = true;
            }
            else
            {
                var validationResult = ValidateCertificate(host, validateCertificateEventArgs.CertificateValidatationData);
                // Only Ok marks the certificate valid. Any other outcome rejects it without a
                // dialog here.
                validateCertificateEventArgs.IsValid = validationResult == ValidationOutcome.Ok;
                if (validationResult != ValidationOutcome.Ok)
                {
                    if (_workspaceSecurityCenterClient.IsLoggedOn)
                    {
                        // The logoff is started without awaiting it, so this synchronous event
                        // handler returns at once.
                        _workspaceSecurityCenterClient.ManualLogoffAsync().FireAndForget();
                    }
                }
            }
        }
    }
}
