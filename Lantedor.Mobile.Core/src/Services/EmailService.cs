/*
 * Opens the platform e-mail composer with a subject, a body, recipients and existing attachment
 * files. Failures are not thrown: they raise EmailError with a type and the exception, and the
 * call returns false.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel.Communication;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IEmailService"/> over the platform's e-mail composer, looked up on each e-mail so a
    /// platform without one reports the error then.
    /// </summary>
    public sealed class EmailService : IEmailService
    {
        private readonly ILogger _logger;

        public EmailService(ILogger<EmailService> logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public event EventHandler<EmailErrorEventArgs> EmailError;

        /// <summary>
        /// Attachments whose file is missing are left out; the e-mail is still written.
        /// </summary>
        public async Task<bool> SendEmail(string subject, string body, List<string> recipients, List<string> attachments)
        {
            try
            {
                var email = Email.Default;
                // No composer: reported with no exception.
                if (!email.IsComposeSupported)
                {
                    OnError(EmailErrorType.DeviceDoesNotSupport, null);
                    return false;
                }

                // Null recipient or attachment lists become empty ones.
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients?.ToList() ?? new List<string>(),
                    Attachments = (attachments ?? new List<string>())
                        .Where(path => !string.IsNullOrEmpty(path) && File.Exists(path))
                        .Select(path => new EmailAttachment(path))
                        .ToList(),
                };

                // True only means ComposeAsync finished without throwing.
                await email.ComposeAsync(message);
                return true;
            }
            catch (FeatureNotSupportedException exception)
            {
                // Caught before the general handler, not logged, and reported as unsupported.
                OnError(EmailErrorType.DeviceDoesNotSupport, exception);
            }
            catch (Exception exception)
            {
                _logger?.LogError(exception, "Unable to write the e-mail");
                // The logger may be null, hence the null-conditional call.
                OnError(EmailErrorType.OtherError, exception);
            }

            // Reached only after a caught error.
            return false;
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread.
        /// </summary>
        private void OnError(EmailErrorType error, Exception exception) => EmailError?.Invoke(this, new EmailErrorEventArgs(error, exception));
    }
}
