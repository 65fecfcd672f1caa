/*
 * A page view model that edits a working copy of a diagnostic filter (log severities, tracer ids,
 * message and time range) and hands the outcome back through a TaskCompletionSource supplied by
 * the caller. OnNavigatedTo copies the caller's previous context into the working copy, then
 * builds the option sets and summary texts from it. The two select commands open a value-selection
 * page, write the choices back into the context and refresh their summary text. Apply completes
 * the task with the working context and time result, Cancel completes it with null, and Reset
 * restores defaults and rebuilds the options.
 */
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Windows.Input;

namespace Lantedor.Mobile.Application.Pages.ViewModels
{
    public class DiagnosticsFilterPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Working filter owned by this view model; it is filled by Copy in OnNavigatedTo and
        /// edited by every command.
        /// </summary>
        private readonly DiagnosticFilterContext _newFilterContext = new DiagnosticFilterContext();
        private readonly ILogger _logger;
        private readonly ICommandBuilder _commandBuilder;
        /// <summary>
        /// Both sets are rebuilt by PopulateFilterOptionsFrom and passed as the option list to the
        /// value-selection page.
        /// </summary>
        private readonly HashSet<IValueSelection> _availableTracerId = new HashSet<IValueSelection>();
        private readonly HashSet<IValueSelection> _availableLogSeverity = new HashSet<IValueSelection>();

        /// <summary>
        /// Null until OnNavigatedTo receives DiagnosticsFilterParameters; until then Apply and
        /// Cancel do nothing.
        /// </summary>
        private TaskCompletionSource<DiagnosticsFilterResult>? _taskCompletion;

        private string _selectedLogSeverityText = string.Empty;
        private string _selectedTracerIdText = string.Empty;

        public DiagnosticsFilterPageViewModel(
            INavigationService navigationService, 
            ILogger<DiagnosticsFilterPageViewModel> logger, 
            ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _logger = logger;
            _commandBuilder = commandBuilder;
            // Re-raises the context's notifications on this view model so bindings such as Message
            // refresh; detached again in Destroy.
            _newFilterContext.PropertyChanged += OnNewFilterContextPropertyChanged;

            // Cancel, Apply and Reset are disabled while IsBusy is true; the two select commands
            // are not gated.
            OnCancelCommand = commandBuilder.Build(OnCancelCommandExecute, CommandCanExecute);
            OnApplyCommand = commandBuilder.Build(OnApplyCommandExecute, CommandCanExecute);
            OnResetToDefault = commandBuilder.Build(OnResetToDefaultExecute, CommandCanExecute);
            SelectLogSeverityCommand = commandBuilder.Build(SelectLogSeverityCommandExecute);
            SelectTracerIdCommand = commandBuilder.Build(SelectTracerIdCommandExecute);
        }

        #region Commands

        public ICommand OnCancelCommand { get; }

        public ICommand OnApplyCommand { get; }

        public ICommand OnResetToDefault { get; }

        public ICommand SelectLogSeverityCommand { get; }

        public ICommand SelectTracerIdCommand { get; }

        #endregion

        public TimeFilterSelectionViewModel? TimeFilterSelection { get; set; }

        /// <summary>
        /// The text display in the text field of the Log Severity field
        /// </summary>
        public string SelectedLogSeverityText
        {
            get => _selectedLogSeverityText;
            set => SetProperty(ref _selectedLogSeverityText, value);
        }

        /// <summary>
        /// The text display in the text field of the TracerId field
        /// </summary>
        public string SelectedTracerIdText
        {
            get => _selectedTracerIdText;
            set => SetProperty(ref _selectedTracerIdText, value);
        }

        public string Message
        {
            get => _newFilterContext.Message;
            // No SetProperty here: the change notification arrives from the context through
            // OnNewFilterContextPropertyChanged.
            set => _newFilterContext.Message = value;
        }

        #region Breadcrumbs Override

        protected override void Destroy(bool destroying)
        {
            if (destroying)
            {
                // The handler is removed only on a real destroy, matching the subscription made in
                // the constructor.
                _newFilterContext.PropertyChanged -= OnNewFilterContextPropertyChanged;
            }
            base.Destroy(destroying);
        }

        #endregion Breadcrumbs Override

        /// <summary>
        /// The display name is both the item's value and its label; callers in this class always
        /// pass isChecked explicitly, so the defaults are not used.
        /// </summary>
        private void AddAvailableLogSeverity(string displayName, bool isChecked = true)
        {
            _availableLogSeverity.Add(new ValueSelectionItem(_commandBuilder, isChecked, displayName) { DisplayName = displayName });
        }

        private void AddAvailableTracerId(string displayName, bool isChecked = false)
        {
            _availableTracerId.Add(new ValueSelectionItem(_commandBuilder, isChecked, displayName) { DisplayName = displayName });
        }

        private void OnNewFilterContextPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The name is forwarded unchanged, so a context property only updates a binding here
            // if this view model exposes a property of the same name.
            RaisePropertyChanged(e.PropertyName);
        }

        private void OnApplyCommandExecute()
        {
            try
            {
                IsBusy = true;

                // TrySetResult does not throw if the task is already completed, so only the first
                // Apply or Cancel reaches the awaiting caller; a null TimeFilterSelection yields a
                // null time result.
                _taskCompletion?.TrySetResult(new DiagnosticsFilterResult(_newFilterContext, TimeFilterSelection?.Result));
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred when applying new diagnostic filter context");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnCancelCommandExecute()
        {
            try
            {
                IsBusy = true;

                // A null result tells the caller the page was cancelled, despite the non-nullable
                // result type.
                _taskCompletion?.TrySetResult(null!);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while cancelling from the diagnostic fitler page");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnResetToDefaultExecute()
        {
            try
            {
                IsBusy = true;

                _newFilterContext.ResetToDefaultValues();
                // Rebuilds the option sets and summary texts so the page shows the defaults just
                // restored.
                PopulateFilterOptionsFrom(_newFilterContext);

                TimeFilterSelection?.ResetToDefaultValues();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unable to reset diagnostic filter to default");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Example: {Error:true, Warning:true} gives STR_ALL; {Error:false, Warning:false} gives
        /// STR_NONE; {Error:true, Warning:false, Info:true} gives "Error, Info". An empty
        /// collection matches the first test (0 == 0) and gives STR_ALL.
        /// </summary>
        private string ApplyNaming(IEnumerable<KeyValuePair<string, bool>> collection)
        {
            var enabledCollection = collection.ToList();
            var enabledTypes = enabledCollection.Where(entry => entry.Value).ToList();

            if (enabledTypes.Count() == enabledCollection.Count())
            {
                return ResourcesProvider.GetString("STR_ALL", false);
            }
            else if (!enabledTypes.Any())
            {
                return ResourcesProvider.GetString("STR_NONE", false);
            }
            else
            {
                return string.Join(", ", enabledTypes.Select(option => option.Key));
            }
        }

        private async void SelectTracerIdCommandExecute()
        {
            // The handler is async void, so exceptions from navigation are not observed by the
            // command; a null selection means no result came back, and the context is left
            // unchanged.
            var selection = await GetValueSelectionResults(_availableTracerId);

            if (selection is null)
            {
                return;
            }

            foreach (var entry in selection)
            {
                // Each returned item is written back by its display name, which is the key the
                // context uses.
                _newFilterContext.SetTracerIdEnabled(entry.DisplayName, entry.IsSelected);
            }

            // The summary is recomputed from the whole context, not just the returned items.
            SelectedTracerIdText = ApplyNaming(_newFilterContext.GetAllTracerId());
        }

        private async void SelectLogSeverityCommandExecute()
        {
            var selection = await GetValueSelectionResults(_availableLogSeverity);

            if (selection is null)
            {
                return;
            }

            foreach (var entry in selection)
            {
                _newFilterContext.SetLogSeverityEnabled(entry.DisplayName, entry.IsSelected);
            }

            // Same flow as the tracer id command, applied to log severities.
            SelectedLogSeverityText = ApplyNaming(_newFilterContext.GetAllLogSeverity());
        }

        private async Task<ISet<IValueSelection>?> GetValueSelectionResults(ISet<IValueSelection> options, bool multiSelection = true)
        {
            // The factory ignores its argument and always returns the current set; both callers
            // keep the multi-selection default.
            var parameters = new ValueSelectionParameters(_ => Task.FromResult(options)) { MultiSelection = multiSelection };
            var results = await NavigationService.NavigateAsyncWithResult<ISet<IValueSelection>>(Interfaces.Pages.ValueSelection.Id, parameters, true);

            // Result may be null, which the select commands treat as no change.
            return results.Result;
        }

        private bool CommandCanExecute()
        {
            return !IsBusy;
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // Any other parameter type leaves the page without a completion source or copied
            // filter.
            if (parameters is not DiagnosticsFilterParameters pageParameters)
            {
                return;
            }

            _taskCompletion = pageParameters.TaskCompletion;
            // Copy must run before PopulateFilterOptionsFrom so the options and texts show the
            // previous filter.
            _newFilterContext.Copy(pageParameters.PreviousFilterContext);

            PopulateFilterOptionsFrom(_newFilterContext);
        }

        private void PopulateFilterOptionsFrom(DiagnosticFilterContext context)
        {
            // Clearing first keeps repeated calls from navigation and reset from piling up items.
            _availableLogSeverity.Clear();
            _availableTracerId.Clear();

            // Each list is materialised once and used both to create the items and to build the
            // summary text.
            var allLogSeverity = context.GetAllLogSeverity().ToList();
            var allTracerId = context.GetAllTracerId().ToList();

            foreach (var option in allLogSeverity)
            {
                AddAvailableLogSeverity(option.Key, option.Value);
            }

            foreach (var option in allTracerId)
            {
                AddAvailableTracerId(option.Key, option.Value);
            }

            SelectedLogSeverityText = ApplyNaming(allLogSeverity);
            SelectedTracerIdText = ApplyNaming(allTracerId);
        }
    }
}
