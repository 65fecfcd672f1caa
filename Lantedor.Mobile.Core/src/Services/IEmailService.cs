namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Why an e-mail could not be written.
    /// </summary>
    public enum EmailErrorType
    {
        /// <summary>
        /// The phone has no e-mail application to write it with.
        /// </summary>
        DeviceDoesNotSupport,

        /// <summary>
        /// Any other failure; <see cref="EmailErrorEventArgs.Exception"/> tells which.
        /// </summary>
        OtherError,
    }

    /// <summary>
    /// Arguments of <see cref="IEmailService.EmailError"/>.
    /// </summary>
    public sealed class EmailErrorEventArgs : EventArgs
    {
        public EmailErrorEventArgs(EmailErrorType error, Exception exception)
        {
            Error = error;
            Exception = exception;
        }

        public EmailErrorType Error { get; }

        public Exception Exception { get; }
    }

    /// <summary>
    /// Writes e-mails with the phone's e-mail application, for the user to send.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Raised when an e-mail could not be written.
        /// </summary>
        event EventHandler<EmailErrorEventArgs> EmailError;

        /// <summary>
        /// Opens an e-mail to <paramref name="recipients"/> with the files at the paths
        /// <paramref name="attachments"/> (none when null) attached. Returns false, after raising
        /// <see cref="EmailError"/>, when it could not.
        /// </summary>
        Task<bool> SendEmail(string subject, string body, List<string> recipients, List<string> attachments);
    }
}
