/*
 * Creates certificate validation contexts, each wrapping a CertificateHandler session built from
 * the validator's delegate for the given arguments. A context records whether the session reported
 * the certificate as trusted or rejected, and a caller can block until one of those outcomes
 * arrives. Disposing a context disposes its session.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Implementation of <see cref="ICertificateValidationContextService"/>
/// </summary>
internal class CertificateValidationContextService : ICertificateValidationContextService
{
    private readonly ICertificateValidatorService _certificateValidatorService;

    /// <summary>
    /// Implementation of the <see cref="ICertificateValidationContextService"/>
    /// </summary>
    public CertificateValidationContextService(ICertificateValidatorService certificateValidatorService)
    {
        _certificateValidatorService = certificateValidatorService;
    }

    /// <inheritdoc/>
    public ICertificateValidationContext CreateContext() => CreateContext(new CertificateValidationArgs());

    /// <inheritdoc/>
    public ICertificateValidationContext CreateContext(CertificateValidationArgs args) => new CertificateValidationContext(_certificateValidatorService, args);

    private class CertificateValidationContext : ICertificateValidationContext
    {
        private IDisposable? _internalCertificateContextSession;
        /// <summary>
        /// This is null until a session callback runs. It becomes true after onTrusted and false
        /// after onRejected.
        /// </summary>
        private bool? _isTrusted = null;

        public CertificateValidationContext(ICertificateValidatorService certificateValidatorService, CertificateValidationArgs args)
        {
            //Before creating the Context Session, delay the validation to allow the user to correctly choose a certificate.
            certificateValidatorService.DelayValidation = true;
            _internalCertificateContextSession = CertificateHandler.CreateContextSession(certificateValidatorService.GetCertificateValidationDelegate(args),
                onTrusted: () =>
                {
                    // Only the trusted outcome sets DelayValidation back to false. A rejection
                    // leaves it as the constructor set it.
                    certificateValidatorService.DelayValidation = false; //If the certificate validation was successful, re-enable the certificate validation.
                    _isTrusted = true;
                },
                onRejected: () =>
                {
                    _isTrusted = false;
                });
        }

        public bool WaitForIsCertificateTrusted()
        {
            // The calling thread spins without sleeping until either callback sets the flag, so
            // this returns only after the session reports an outcome.
            while (!_isTrusted.HasValue)
            {
                //wait.
            }

            return _isTrusted.Value;
        }

        public void Dispose()
        {
            // Clearing the field after disposing makes a second Dispose call do nothing.
            _internalCertificateContextSession?.Dispose();
            _internalCertificateContextSession = null;
        }
    }
}
