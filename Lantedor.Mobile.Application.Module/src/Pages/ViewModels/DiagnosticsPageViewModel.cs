/*
 * Shows a filterable, shareable list of cached diagnostics. On navigation the view model
 * subscribes to the cached diagnostic service, seeds the filter options from every cached entry
 * and, unless the user is returning to the page, rebuilds the list through FilterDiagnostics. New
 * diagnostics that arrive while subscribed are tested against the same filter and added. The
 * filter context and time filter are shared by the rebuild, the live handler, the filter page and
 * the export page. All three commands observe IsBusy, so none can start while another runs.
 */
using System.Collections.Specialized;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using CommunityToolkit.Maui.Core.Extensions;
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Data;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

internal sealed class DiagnosticsPageViewModel : PageViewModelBase
{
  /// <summary>
  /// Both filter objects are created once and updated in place with Copy, so every method reads the
  /// same instances.
  /// </summary>
  private readonly TimeFilter _timeFilter = new();
  private readonly DiagnosticFilterContext _currentFilterContext = new();
  private ObservableRangeCollection<DiagnosticData> _diagnosticItems = new();
  /// <summary>
  /// The cap applies only to the rebuild in FilterDiagnostics; items added by the live handler are
  /// not counted against it.
  /// </summary>
  private const int MaxNumberOfDiagnosticToDisplay = 200;

  private readonly ICachedDiagnosticService _cachedDiagnosticService;
  private readonly IToastMessageService _toastMessageService;
  private readonly IEmailService _emailService;
  private readonly ILogger _logger;

  /// <summary>
  /// Keeps the event handler from being attached twice when OnNavigatedTo runs more than once.
  /// </summary>
  private bool _isSubscribed;
  private bool _hasNoResults;

  public IActionCommand ShareCommand { get; }
  public IActionCommand<DiagnosticData> TapDiagnosticCommand { get; }
  public IActionCommand FilterCommand { get; }

  public bool HasNoResults
  {
    get => _hasNoResults;
    set
    {
      SetProperty(ref _hasNoResults, value);
    }
  }

  public ObservableRangeCollection<DiagnosticData> DiagnosticItems
  {
    get => _diagnosticItems;
    set
    {
      SetProperty(ref _diagnosticItems, value);
    }
  }

  public DiagnosticsPageViewModel(
    INavigationService navigationService,
    IToastMessageService toastMessageService,
    IEmailService emailService,
    ICachedDiagnosticService cachedDiagnosticsService,
    ILogger<DiagnosticsPageViewModel> logger,
    ICommandBuilder commandBuilder)
    : base(navigationService, commandBuilder)
  {
    _cachedDiagnosticService = cachedDiagnosticsService;
    _toastMessageService = toastMessageService;
    _emailService = emailService;
    _logger = logger;
    ShareCommand = commandBuilder.ThatObservesProperty(() => IsBusy)
      .Build(OnShareCommandExecute, CommandCanExecute);
    TapDiagnosticCommand = commandBuilder.ThatObservesProperty(() => IsBusy)
      .Build<DiagnosticData>(TapDiagnosticCommandExecute, TapDiagnosticCommandCanExecute);
    FilterCommand = commandBuilder.ThatObservesProperty(() => IsBusy)
      .Build(FilterCommandExecute, CommandCanExecute);
  }

  private void FilterDiagnostics(DiagnosticFilterContext filterContext)
  {
    DiagnosticItems.Clear();

    // Take keeps the first 200 matches in the order the cache returns them, and Reverse then flips
    // only that slice: with 250 matches, matches 1 to 200 are kept and shown as 200 down to 1.
    var filteredResults = _cachedDiagnosticService.GetCachedDiagnostics()
      .Where(data => IsIncludedInFilter(data, filterContext, _timeFilter))
      .Take(MaxNumberOfDiagnosticToDisplay) // Show the oldest
      .Reverse() // Reverse them to have them from most recent to oldest
      .ToList();

    DiagnosticItems.AddRange(filteredResults, NotifyCollectionChangedAction.Add);
    HasNoResults = DiagnosticItems.Count == 0;
  }

  private bool IsIncludedInFilter(DiagnosticData data, DiagnosticFilterContext filterContext, TimeFilter timeFilter)
  {
    // The time window is recomputed on every call, and both bounds are inclusive, so an entry
    // stamped exactly at the start or end date passes.
    var timeFilterStartLocal = timeFilter.ComputeStartDate().ToLocalTime();
    var timeFilterEndLocal = timeFilter.ComputeEndDate().ToLocalTime();

    var isBeforeStartDateTime = data.Timestamp.ToLocalTime() < timeFilterStartLocal;
    var isAfterEndDateTime = data.Timestamp.ToLocalTime() > timeFilterEndLocal;

    // An empty filter message matches every entry because IndexOf returns 0 for an empty search
    // string; the severity and the tracer ID must also both be enabled in the context.
    var isIncluded = data.Message.IndexOf(filterContext.Message, StringComparison.CurrentCultureIgnoreCase) >= 0 &&
                     filterContext.IsLogSeverityEnabled(data.LogSeverity) &&
                     filterContext.IsTracerIdEnabled(data.TracerID) &&
                     !isBeforeStartDateTime &&
                     !isAfterEndDateTime;
    return isIncluded;
  }

  private void SubscribeDiagnostics()
  {
    if (_isSubscribed)
    {
      return;
    }

    _cachedDiagnosticService.DiagnosticReceived += OnTracerDiagnosticReceived;
    _isSubscribed = true;

    // Registers the severity and tracer ID of every cached entry with the filter context, so the
    // filter page can offer values seen before this page opened.
    foreach (var data in _cachedDiagnosticService.GetCachedDiagnostics())
    {
      UpdateFilterOptionsIfNeeded(data);
    }
  }

  private void UnsubscribeDiagnostics()
  {
    if (!_isSubscribed)
    {
      return;
    }

    _cachedDiagnosticService.DiagnosticReceived -= OnTracerDiagnosticReceived;
    _isSubscribed = false;
  }

  private async void OnShareCommandExecute()
  {
    try
    {
      IsBusy = true;

      var parameters = new DiagnosticExportParameters
      {
        Diagnostics = DiagnosticItems,
        FilterContext = _currentFilterContext,
        TimeFilter = _timeFilter
      };
      var format = (await NavigationService.NavigateAsyncWithResult<string>(Pages.DiagnosticExport.Id, parameters)).Result;

      // A null or empty result from the export page ends the share without writing a file.
      if (string.IsNullOrEmpty(format))
      {
        return;
      }

      // The returned text is both the file content and the source of the extension; text starting
      // with '[' is saved as DiagnosticInformation.json in the app cache directory, overwriting
      // any earlier file of that name.
      var fileFormat = DetermineFormat(format);
      var fileName = $"DiagnosticInformation{fileFormat}";
      var filePath = Path.Combine(FileSystem.CacheDirectory, fileName);
      await File.WriteAllTextAsync(filePath, format);
      List<string> attachments = [filePath];

      var subject = ResourcesProvider.GetString("STR_SHARED_DIAGNOSTICS");
      const string body = "";

      // A send failure is logged here, so it never reaches the outer handler and its check for an
      // oversized export.
      try
      {
        await _emailService.SendEmail(subject, body, ["diagnostics@feedback.example"], attachments);
      }
      catch (Exception ex)
      {
        _logger.LogError(ex, "An error has occurred while sending diagnostics");
      }
    }
    catch (Exception e)
    {
      _logger.LogError(e, "An error has occurred while sharing diagnostic");

      //Exception type is not public so we need to check it differently
      if (e.InnerException != null && e.InnerException.GetType().Name.Contains("TransactionTooLargeException"))
      {
        _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STR_EXPORT_SIZE_TOO_BIG"));
      }
    }
    finally
    {
      IsBusy = false;
    }
  }

  public override async Task OnNavigatedTo(NavigationParameters parameters)
  {
    await base.OnNavigatedTo(parameters);
    SubscribeDiagnostics();

    // When the user returns from a child page, the existing list is kept; the filter command
    // rebuilds the list itself after new filters are applied.
    if (!parameters.IsNavigatingBack)
    {
      FilterDiagnostics(_currentFilterContext);
    }
  }

  public override async Task OnNavigatedFrom()
  {
    await base.OnNavigatedFrom();
    UnsubscribeDiagnostics();
  }

  private void OnTracerDiagnosticReceived(object? sender, DiagnosticEventArgs diagnosticEventArgs)
  {
    // The work is posted to the main thread because it changes the bound DiagnosticItems
    // collection and the shared filter context.
    Device.BeginInvokeOnMainThread(() =>
    {
      var data = diagnosticEventArgs.DiagnosticData;
      if (IsIncludedInFilter(data, _currentFilterContext, _timeFilter))
      {
        DiagnosticItems.Add(data);
      }

      UpdateFilterOptionsIfNeeded(data);
    });
  }

  private void UpdateFilterOptionsIfNeeded(DiagnosticData diagnosticData)
  {
    _currentFilterContext.SetLogSeverityEnabledIfNotExists(diagnosticData.LogSeverity);
    _currentFilterContext.SetTracerIdEnabledIfNotExists(diagnosticData.TracerID);
  }

  private async void TapDiagnosticCommandExecute(DiagnosticData data)
  {
    IsBusy = true;

    try
    {
      var parameters = new DiagnosticParameters(data);
      await NavigationService.NavigateAsync(Pages.Diagnostic.Id, parameters);
    }
    catch (Exception e)
    {
      _logger.LogError(e, "An error has occured while viewing a diagnostic");
    }
    finally
    {
      IsBusy = false;
    }
  }

  private async void FilterCommandExecute()
  {
    try
    {
      IsBusy = true;

      var diagnosticsSearchParameters = new DiagnosticsFilterParameters(_currentFilterContext, _timeFilter);
      var result = (await NavigationService.NavigateAsyncWithResult<DiagnosticsFilterResult>(Pages.DiagnosticsFilter.Id, diagnosticsSearchParameters)).Result;

      // With a null result, the current filters and the list stay unchanged.
      if (result is not null)
      {
        // Copy keeps the shared instances, which the live handler and the export page also read,
        // instead of replacing them.
        _currentFilterContext.Copy(result.NewFilterContext);
        _timeFilter.Copy(result.TimeFilter);
        FilterDiagnostics(_currentFilterContext);
      }
    }
    catch (Exception e)
    {
      _logger.LogError(e, "An error has occurred while filtering diagnostics");
    }
    finally
    {
      IsBusy = false;
    }
  }

  private bool TapDiagnosticCommandCanExecute(DiagnosticData b) => CommandCanExecute();

  private bool CommandCanExecute() => !IsBusy;

  private string DetermineFormat(string input)
  {
    // Leading whitespace is trimmed before the first character is checked: '{' or '[' gives .json,
    // '<' gives .xml, and anything else gives .txt.
    string trimmedInput = input.Trim();

    return trimmedInput switch
    {
      not null when trimmedInput.StartsWith("{") || trimmedInput.StartsWith("[") => ".json",
      not null when trimmedInput.StartsWith("<") => ".xml",
      _ => ".txt"
    };
  }

  protected override void Destroy(bool destroying)
  {
    try
    {
      // Unsubscribes only when destroying; base.Destroy runs in finally even if unsubscribing
      // throws.
      if (destroying)
      {
        UnsubscribeDiagnostics();
      }
    }
    finally
    {
      base.Destroy(destroying);
    }
  }
}
