using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels
{
  /// <summary>
  /// Defines the view model for the view that gets displayed when a connection certificate is not trusted.
  /// </summary>
  public class UntrustedServerPageViewModel : PageViewModelBase
  {
    private TaskCompletionSource<bool> _taskCompletion;
    private bool _areDetailsVisible;
    private string _certificateDetails;

    /// <summary>
    /// Gets the cancel command.
    /// </summary>
    public IActionCommand CancelCommand { get; private set; }
    
    /// <summary>
    /// Gets the proceed command.
    /// </summary>
    public IActionCommand ProceedCommand { get; private set; }
    
    /// <summary>
    /// Gets the show details command.
    /// </summary>
    public IActionCommand ShowDetailsCommand { get; private set; }

    public bool AreDetailsVisible
    {
      get => _areDetailsVisible;
      set => SetProperty(ref _areDetailsVisible, value);
    }

    public string CertificateDetails
    {
      get => _certificateDetails;
      set => SetProperty(ref _certificateDetails, value);
    }

    public UntrustedServerPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
      : base(navigationService, commandBuilder)
    {
      ProceedCommand = commandBuilder.Build(ExecuteProceedCommand);
      CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
      ShowDetailsCommand = commandBuilder.Build(ExecuteShowDetailsCommand);
    }

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
      await base.InitializeAsync(parameters);

      // Only these parameters supply the details, title and completion source; otherwise commands
      // complete nothing.
      if (parameters is UntrustedServerPageParameters pageParameters)
      {
        CertificateDetails = pageParameters.CertificateDetails;
        _taskCompletion = pageParameters.TaskCompletion;
        this.Title = pageParameters.Title;
      }
    }

    private void ExecuteShowDetailsCommand()
    {
      // Toggles, so the same command both shows and hides the certificate details.
      AreDetailsVisible = !AreDetailsVisible;
    }

    private void ExecuteCancelCommand()
    {
      // TrySetResult ignores the call if the task was already completed, so tapping Cancel and Proceed
      // both, or either twice, keeps the first result.
      _taskCompletion?.TrySetResult(false);
    }

    private void ExecuteProceedCommand()
    {
      _taskCompletion?.TrySetResult(true);
    }
  }
}
