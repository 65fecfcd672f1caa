/*
 * Drives the diagnostic export page. The caller passes DiagnosticExportParameters holding a
 * TaskCompletionSource, a filter context and a time filter, and the page completes that source
 * with the exported text or an empty string. OnNavigatedTo must run first: it stores the
 * completion source and feeds the filter summary and the cached diagnostics into the shared
 * insight aggregator that the export and clipboard commands read from. The user can pick the
 * export format, which is persisted, toggle a network test run on a separate page, copy a
 * plain-text export to the clipboard, export or cancel. Every command is gated on IsBusy, which
 * the format, network test and export handlers raise while they work.
 */
using System.Windows.Input;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Application.Converters;
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

public sealed class DiagnosticExportPageViewModel : PageViewModelBase
{
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ICachedDiagnosticService _cachedDiagnosticService;
    private readonly IInsightAggregator _insightAggregator;
    private readonly IToastMessageService _toastService;
    private readonly ILogger _logger;
    private readonly IClipboardService _clipboardService;

    /// <summary>
    /// Set only in OnNavigatedTo from the page parameters; export and cancel complete it, and
    /// TrySetResult makes any completion after the first a no-op, so the caller receives one
    /// result. It stays null if the page was reached with other parameters, and then neither
    /// command completes anything.
    /// </summary>
    private TaskCompletionSource<string> _taskCompletion;
    private string _includeNetworkTestText = string.Empty;
    /// <summary>
    /// Records whether a network test is currently attached to the aggregator; the include command
    /// reads it to choose between attaching and detaching, and SelectedIncludeNetworkTestText
    /// mirrors it for display.
    /// </summary>
    private bool _includeNetworkTest;
    private ExportFormat _selectedExportFormat;

    public ExportFormat SelectedExportFormat
    {
        get => _selectedExportFormat;
        set => SetProperty(ref _selectedExportFormat, value);
    }

    public string SelectedIncludeNetworkTestText
    {
        get => _includeNetworkTestText;
        set => SetProperty(ref _includeNetworkTestText, value);
    }

    public ICommand SelectExportFormatCommand { get; }

    public ICommand SelectIncludeNetworkTestCommand { get; }
    public ICommand OnCancelCommand { get; }
    public ICommand OnExportCommand { get; }
    public ICommand CopyToClipboardCommand { get; }

    public DiagnosticExportPageViewModel(INavigationService navigationService,
                                         IValueSelectionService valueSelectionService,
                                         IApplicationPersistentSettings applicationPersistentSettings,
                                         ICachedDiagnosticService cachedDiagnosticService,
                                         IInsightAggregator insightAggregator,
                                         IToastMessageService toastMessageService,
                                         ILogger<DiagnosticExportPageViewModel> logger,
                                         IClipboardService clipboardService,
                                         ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _valueSelectionService = valueSelectionService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _cachedDiagnosticService = cachedDiagnosticService;
        _insightAggregator = insightAggregator;
        _toastService = toastMessageService;
        _logger = logger;
        _clipboardService = clipboardService;

        // All five commands share CanExecuteCommand, so their availability follows IsBusy
        // together.
        OnCancelCommand = commandBuilder.Build(OnCancelCommandExecute, CanExecuteCommand);
        OnExportCommand = commandBuilder.Build(OnExportCommandExecuteAsync, CanExecuteCommand);
        SelectIncludeNetworkTestCommand = commandBuilder.Build(IncludeNetworkTestCommandExecuteAsync, CanExecuteCommand);
        SelectExportFormatCommand = commandBuilder.Build(SelectExportFormatCommandExecuteAsync, CanExecuteCommand);
        CopyToClipboardCommand = commandBuilder.Build(OnCopyToClipboardCommandExecuteAsync, CanExecuteCommand);

        // Starts from the last persisted format, which SelectExportFormatCommandExecuteAsync
        // writes back after each selection.
        SelectedExportFormat = _applicationPersistentSettings.DiagnosticExportFormat;
        SelectedIncludeNetworkTestText = ResourcesProvider.GetString("STR_INCLUDED_NOT");
        _includeNetworkTest = false;
    }

    private bool CanExecuteCommand() => !IsBusy;

    private async Task OnExportCommandExecuteAsync()
    {
        // Tags the aggregator with the export page as source before the try, ahead of gathering
        // the insights.
        _insightAggregator.PageSource = DiagnosticPageSource.Export;
        // Stays empty if the format mapping or the aggregator throws, so a failed export completes
        // the caller's task with an empty string, the same value cancel gives.
        var diagnosticData = string.Empty;
        try
        {
            IsBusy = true;
            // Maps the page's enum onto the aggregator's format, e.g. ExportFormat.Xml becomes
            // DiagnosticFormat.Xml; an unmapped value throws here and is caught and logged below
            // like any other failure.
            var format = SelectedExportFormat switch
            {
                ExportFormat.Json => DiagnosticFormat.Json,
                ExportFormat.PlainText => DiagnosticFormat.PlainText,
                ExportFormat.Xml => DiagnosticFormat.Xml,
                _ => throw new InvalidOperationException($"Unhandled diagnostic export format {SelectedExportFormat}")
            };
            diagnosticData = await _insightAggregator.GetAvailableInsightsAsync(format);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while exporting diagnostics");
        }
        finally
        {
            IsBusy = false;
            // Completing in finally resumes the caller on success and on failure alike, after
            // IsBusy has been cleared.
            _taskCompletion?.TrySetResult(diagnosticData);
        }
    }

    private async Task IncludeNetworkTestCommandExecuteAsync()
    {
        try
        {
            IsBusy = true;
            // Works as a toggle: when a test is already included, this branch hands the aggregator
            // null logs, an empty directory and a zero interval and reverts the text, without
            // visiting the test page.
            if (_includeNetworkTest)
            {
                _insightAggregator.AddNetworkTest(null, string.Empty, 0);
                SelectedIncludeNetworkTestText = ResourcesProvider.GetString("STR_INCLUDED_NOT");
                _includeNetworkTest = false;
            }
            else
            {
                // Awaits the network test page and takes its TestNetworkResult; a null result
                // leaves the test excluded and the text unchanged.
                var results = (await NavigationService.NavigateAsyncWithResult<TestNetworkResult>(
                        Pages.TestNetwork.Id,
                        new TestNetworkParameters(), true))
                    .Result;

                if (results != null)
                {
                    // The logs are copied into a list before being passed along with the directory
                    // and the time between tests.
                    _insightAggregator.AddNetworkTest(results.NetworkTestLogs.ToList(), results.Directory,
                        results.TimeBetweenTests);
                    SelectedIncludeNetworkTestText = ResourcesProvider.GetString("STR_INCLUDED");
                    _includeNetworkTest = true;
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while performing the network test");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task SelectExportFormatCommandExecuteAsync()
    {
        try
        {
            IsBusy = true;
            // Shows every ExportFormat value, labelled by ExportFormatToStringConverter and
            // preselected on the current format; the callback assigns the chosen value to
            // SelectedExportFormat.
            await _valueSelectionService.Title(ResourcesProvider.GetString("STR_EXPORT_FORMAT"))
                 .WithValueSelectionFactory<ExportFormat>(builder =>
                    builder.UseDisplayNameConverter(new ExportFormatToStringConverter())
                           .SelectFrom(EnumExtensions.GetValues<ExportFormat>())
                           .WithInitialSelection(SelectedExportFormat))
                 .RunWithResult(newExportFormat =>
                 {
                     SelectedExportFormat = newExportFormat;
                 });

            // Runs after the selection completes and stores whatever SelectedExportFormat then
            // holds, so if the callback did not run, the current value is written again unchanged.
            _applicationPersistentSettings.DiagnosticExportFormat = SelectedExportFormat;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while exporting diagnostics");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task OnCopyToClipboardCommandExecuteAsync()
    {
        try
        {
            // Always exports plain text whatever SelectedExportFormat is, and never raises IsBusy,
            // so the other commands stay available while it runs.
            var diagnosticData = await _insightAggregator.GetAvailableInsightsAsync(DiagnosticFormat.PlainText);
            await _clipboardService.SetTextAsync(diagnosticData);
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_COPIED_TO_CLIPBOARD"));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured when copying to clipboard.");
        }
    }

    private void OnCancelCommandExecute()
    {
        // Cancel and a failed export both yield an empty string, so the caller cannot tell them
        // apart by the result alone.
        _taskCompletion?.TrySetResult(string.Empty);
    }

    /// <summary>
    /// Flattens the filter state into labelled strings for the aggregator. Each map is joined as
    /// Key:Value in enumeration order, disabled entries included, so severities {Error: true,
    /// Debug: false} become "Error:True, Debug:False".
    /// </summary>
    private Dictionary<string, string> FormatFilterContext(DiagnosticFilterContext filterContext, TimeFilter timeFilter)
    {
        var diagnosticFilterContext = new Dictionary<string, string>
        {
            { nameof(filterContext.Message), filterContext.Message },
            { "EnabledLogSeverities", string.Join(", ", filterContext.GetAllLogSeverity().Select(entry => $"{entry.Key}:{entry.Value}")) },
            { "EnabledTracerIds", string.Join(", ", filterContext.GetAllTracerId().Select(entry => $"{entry.Key}:{entry.Value}")) },
            { "TimeRange Type", timeFilter.SelectedTimeRange.ToString() }
        };

        // Both ends are converted with ToLocalTime before formatting, so the range reads in the
        // device's time zone.
        var startDate = timeFilter.ComputeStartDate();
        var endDate = timeFilter.ComputeEndDate();
        diagnosticFilterContext.Add("TimeRange", $"{startDate.ToLocalTime()} to {endDate.ToLocalTime()}");

        return diagnosticFilterContext;
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Other parameter types return after the base call, leaving the completion source null and
        // the aggregator without filter context or export model.
        if (parameters is not DiagnosticExportParameters pageParameters)
        {
            return;
        }

        _taskCompletion = pageParameters.TaskCompletion;

        // Hands over the formatted filter context first, then builds the export model from the
        // parameters and a list copy of the cached diagnostics taken at this moment.
        _insightAggregator.AddFilterContext(FormatFilterContext(pageParameters.FilterContext, pageParameters.TimeFilter));
        _insightAggregator.CreateDiagnosticExportModel(pageParameters, _cachedDiagnosticService.GetCachedDiagnostics().ToList());
    }
}
