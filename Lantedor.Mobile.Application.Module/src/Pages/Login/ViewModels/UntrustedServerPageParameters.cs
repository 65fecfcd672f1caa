using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels
{
  /// <summary>
  /// Defines the navigation parameters used for navigating to UntrustedServerPage.
  /// </summary>
  internal sealed class UntrustedServerPageParameters : TaskCompletionNavigationParameters<bool>
  {
    /// <summary>
    /// Gets or sets the details of the untrusted connection certificate.
    /// </summary>
    public string? CertificateDetails { get; init; }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    public string? Title { get; init; }
  }
}
