using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Lantedor.Mobile.Client
{
    /// <summary>Handles HTTP connection and SSL certificate validations.</summary>
    /// <remarks>
    /// It is expected that HTTP calls initiated within the same
    /// <see cref="M:MobileServer.AuthenticateAsync"/> context.
    /// </remarks>
    public class CertificateHandler : IDisposable
    {
        /// <summary>
        /// These fields are cleared on Dispose, so a disposed handler only invokes callbacks that
        /// were captured before disposal.
        /// </summary>
        private Func<string, Task<bool>> _certificateValidationCallback;
        private Action _onTrusted;
        private Action _onRejected;

        /// <summary>Gets the current context.</summary>
        /// <value>The current context.</value>
        public static CertificateHandler CurrentContext => ContextSession.CurrentContext;

        /// <summary>Initializes a new instance of <see cref="CertificateHandler"/>.</summary>
        public CertificateHandler(
            Func<string, Task<bool>> certificateValidationCallback,
            Action onTrusted,
            Action onRejected)
        {
            _certificateValidationCallback = certificateValidationCallback;
            _onTrusted = onTrusted;
            _onRejected = onRejected;
        }

        /// <summary>
        /// Creates the context session.
        /// </summary>
        /// <param name="certificateValidationCallback">
        /// A callback expected to prompt the user to accept or reject the invalid certificate.
        /// </param>
        /// <param name="onTrusted">An optional action for after the certificate has been trusted.</param>
        /// <param name="onRejected">An optional action for after the certificate has been rejected.</param>
        public static IDisposable CreateContextSession(
            Func<string, Task<bool>> certificateValidationCallback,
            Action onTrusted,
            Action onRejected)
        {
            return new ContextSession(
                new CertificateHandler(certificateValidationCallback, onTrusted, onRejected));
        }

        /// <summary>Validates certificates from given URLs.</summary>
        /// <param name="urls">Given URLs to validate.</param>
        internal async Task<bool> ValidateCertificates(List<string> urls)
        {
            // An empty URL list is rejected, and then the rejection action runs.
            bool trust = (urls.Count > 0);
            // URLs are lower-cased before Distinct, so the user is prompted only once for URLs
            // that differ only in case.
            var urlsInvariant = urls.ConvertAll(item => item.ToLowerInvariant());
            foreach (var url in urlsInvariant.Distinct())
            {
                // Throws NullReferenceException if called after Dispose, because the callback has
                // been cleared.
                trust &= await _certificateValidationCallback(url);
                if (!trust)
                {
                    // Short-circuit the early rejection to avoid requiring more user input.
                    break;
                }
            }

            if (trust)
            {
                _onTrusted?.Invoke();
            }
            else
            {
                _onRejected?.Invoke();
            }

            return trust;
        }

        /// <summary>
        /// Releases all resource used by this object.
        /// </summary>
        public void Dispose()
        {
            _certificateValidationCallback = null;
            _onTrusted = null;
            _onRejected = null;
        }

        /// <summary>
        /// The current handler is kept per thread; an await that resumes on another thread will not
        /// see the same CurrentContext.
        /// </summary>
        private class ContextSession : IDisposable
        {
            [ThreadStatic] private static CertificateHandler _context;

            public static CertificateHandler CurrentContext => _context;

            public ContextSession(CertificateHandler context)
            {
                // A new session replaces any previous handler on this thread, and disposing either
                // session clears the slot entirely.
                _context = context;
            }

            public void Dispose()
            {
                // Clearing the slot does not dispose the handler itself; its callbacks stay set.
                _context = null;
            }
        } // ContextSession
    }
}
