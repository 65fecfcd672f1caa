using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

namespace Lantedor.Mobile.Application.Pages.Login
{
    /// <summary>
    /// Parameters for the change-password page; the awaiting caller receives the new password on
    /// success, or an empty string when the user cancels.
    /// </summary>
    public sealed class ChangePasswordParameters : TaskCompletionNavigationParameters<string>
    {
        /// <summary>
        /// Gets or sets the indeication if the request is triggered by the given user through settings page
        /// </summary>
        public bool ManualRequest { get; set; }

        /// <summary>
        /// Gets or sets the username that will be used to set the new password.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the directory that will be used to set the new password.
        /// </summary>
        public string Directory { get; set; }

        /// <summary>
        /// Gets or sets the password constraints for the new password
        /// </summary>
        public IPasswordConstraints PasswordConstraints { get; set; }
    }

    /// <summary>
    /// Parameters for the connecting popup; the task completes with true once logged on and false
    /// when cancelled or timed out.
    /// </summary>
    public sealed class ConnectingPopupParameters : TaskCompletionNavigationParameters<bool>
    {
        /// <summary>
        /// Gets or sets the value indicating whether we should display a "Connection lost" or not.
        /// </summary>
        public bool ShowConnectionLostMessage { get; set; } = true;

        /// <summary>
        /// Gets or sets either the dialog will be automatically canceled after a pre-defined duration
        /// </summary>
        public double AutoCancelTimeoutInMs { get; set; } = 0;
        
        /// <summary>
        /// Gets or sets how long to wait before displaying the dialog to the user.
        /// </summary>
        public TimeSpan? DelayBeforeDisplayingDialog { get; set; }
    }

    /// <summary>
    /// Parameters for the logging-off popup; the task always completes with true, even when
    /// sign-out fails.
    /// </summary>
    public sealed class LoggingOffPopupParameters : TaskCompletionNavigationParameters<bool>
    {
        public bool ClearToken { get; set; }
    }
}
