/*
 * Classifies a directory server as Trusted, Untrusted, Unreachable or Unknown by asking the
 * Security Center client whether the directory is trusted. The public method lets only one check
 * run at a time through a semaphore and hands the work to TaskExtensions.RunOnSingleThread. The
 * inner method builds login data holding a certificate-validation session, makes the trust call
 * inside that session and maps the outcome or exception to a status. Any exception that escapes
 * the inner method is logged and reported as Unknown.
 */
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal sealed class ServerStatusService : IServerStatusService
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ICertificateValidatorService _certificateValidatorService;
        private readonly ILogger _logger;
        /// <summary>
        /// Count of one, so concurrent callers queue and checks never overlap.
        /// </summary>
        private readonly SemaphoreSlim _checkServerStatusSemaphore = new SemaphoreSlim(1);

        public ServerStatusService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                   ICertificateValidatorService certificateValidatorService,
                                   ILogger<ServerStatusService> logger)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _certificateValidatorService = certificateValidatorService;
            _logger = logger;
        }

        /// <summary>
        /// loadBalancedDirectories is optional and goes unchanged into the logon info.
        /// </summary>
        public async Task<ServerStatus> CheckServerStatusAsync(
            string directory,
            CancellationToken cancellationToken,
            IReadOnlyList<string> loadBalancedDirectories = null)
        {
            try
            {
                await _checkServerStatusSemaphore.WaitAsync();
                return await Lantedor.Mobile.Core.Extensions.TaskExtensions.RunOnSingleThread(() => CheckServerStatusInternalAsync(directory, cancellationToken, loadBalancedDirectories));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to determine server status for: {directory}", directory);
            }
            finally
            {
                // Runs on every exit, whether a status was returned or an exception was logged.
                _checkServerStatusSemaphore.Release();
            }

            // Reached only after an exception was caught and logged above.
            return ServerStatus.Unknown;
        }

        private async Task<ServerStatus> CheckServerStatusInternalAsync(
            string directory,
            CancellationToken cancellationToken,
            IReadOnlyList<string> loadBalancedDirectories)
        {
            try
            {
                // A linked source lets the caller's token still cancel the check while the
                // certificate session adds its own timeout to the same source.
                CancellationTokenSource cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                ILoginData loginData = CreateLoginData(directory, cancellationTokenSource);

                // Only the directory and the load-balanced list carry values; the two strings in
                // between are passed empty.
                var loginInfo = new MobileBasicLogonInfo(
                    loginData.Directory,
                    string.Empty,
                    string.Empty,
                    loadBalancedDirectories);

                // The certificate session is disposed as soon as the trust call returns or throws.
                using (loginData.CertificateContext)
                {
                    bool isDirectoryTrusted = await _workspaceSecurityCenterClient.IsDirectoryTrusted(loginInfo, cancellationTokenSource.Token);

                    if (isDirectoryTrusted)
                    {
                        _logger.LogInformation("Server is trusted");
                        return ServerStatus.Trusted;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation, whether from the caller or the timeout, reports the server as
                // Unreachable rather than Unknown.
                return ServerStatus.Unreachable;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Server status exception was encountered");
                // A TrustFailure from the web layer, carried as the inner exception, means the
                // server certificate could not be validated, so the result is Untrusted; every
                // other error gives Unknown.
                if (ex.InnerException is WebException { Status: WebExceptionStatus.TrustFailure })
                {
                    return ServerStatus.Untrusted;
                }

                return ServerStatus.Unknown;
            }

            // Reached when the trust call returned false without throwing.
            _logger.LogInformation("No Server status exception was thrown but server is untrusted");
            return ServerStatus.Untrusted;
        }

        private ILoginData CreateLoginData(string directory, CancellationTokenSource cancellationTokenSource)
        {
            return new LoginData
            {
                CertificateContext = CreateCertificateContext(cancellationTokenSource),
                Directory = directory,
            };
        }

        /// <summary>
        /// The second delegate arms a two-minute timeout on the linked source and turns off delayed
        /// validation; the third delegate does nothing.
        /// </summary>
        private IDisposable CreateCertificateContext(CancellationTokenSource cancellationToken)
        {
            return CertificateHandler.CreateContextSession(
                _certificateValidatorService.GetCertificateValidationDelegate(),
                () =>
                {
                    cancellationToken.CancelAfter(120_000); // 2 minutes, wait for response and revocation check
                    _certificateValidatorService.DelayValidation = false; // first server request, we want immediate response
                },
                () => { });
        }
    }
}
