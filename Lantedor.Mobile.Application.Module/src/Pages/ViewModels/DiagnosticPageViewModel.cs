/*
 * Shows a single diagnostic entry: OnNavigatedTo takes the DiagnosticData from
 * DiagnosticParameters and raises change notifications for the read-only properties that read from
 * it.
 */
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

public class DiagnosticPageViewModel : PageViewModelBase
{
    private DiagnosticData _diagnosticData;
    private readonly ILogger _logger;

    /// <summary>
    /// These getters read _diagnosticData, which stays null until OnNavigatedTo receives
    /// DiagnosticParameters (the page binds them before: they give null then).
    /// </summary>
    public string TracerId => _diagnosticData?.TracerID;

    public string LogSeverity => _diagnosticData?.LogSeverity;

    /// <summary>
    /// Timestamp is a non-nullable DateTime, so before data arrives it reads default(DateTime),
    /// which is DateTime.MinValue, not null.
    /// </summary>
    public DateTime Timestamp => _diagnosticData?.Timestamp ?? default;

    public string Message => _diagnosticData?.Message;

    public string Details => _diagnosticData?.Details;

    public DiagnosticPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder, ILogger<DiagnosticPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _logger = logger;
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        try
        {
            await base.OnNavigatedTo(parameters);

            // Other parameter types leave _diagnosticData as it was, with no notifications raised.
            if (parameters is DiagnosticParameters pageParameters)
            {
                _diagnosticData = pageParameters.DiagnosticData;
                // These properties are computed and raise nothing on their own, so each is
                // announced here after the field changes; a new property reading _diagnosticData
                // needs its own call.
                RaisePropertyChanged(nameof(TracerId));
                RaisePropertyChanged(nameof(LogSeverity));
                RaisePropertyChanged(nameof(Timestamp));
                RaisePropertyChanged(nameof(Message));
                RaisePropertyChanged(nameof(Details));
            }
        }
        catch (Exception ex)
        {
            // Failures, including those from the base navigation, are logged rather than rethrown.
            _logger.LogError(ex, "Unable to view diagnostic");
        }
    }
}
