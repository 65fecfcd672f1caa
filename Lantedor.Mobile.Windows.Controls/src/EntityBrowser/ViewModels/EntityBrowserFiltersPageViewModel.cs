/*
 * Backs a filter page that lets the user narrow an entity browser by entity type and choose
 * whether offline entities are shown. The caller passes a TaskCompletionSource, the default types
 * and the current choices through EntityBrowserFiltersParameters. InitializeAsync copies those
 * into the page state. Done completes the task with a fresh result, and Cancel completes it with
 * null. The default type set does two jobs: it is the pool offered in the picker and the value
 * restored by Reset. Until InitializeAsync has stored the task, Done and Cancel have no effect
 * because of the null-conditional calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Resources;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    public class EntityBrowserFiltersPageViewModel : PageViewModelBase
    {
        private readonly IValueSelectionService _valueSelectionService;

        private TaskCompletionSource<EntityBrowserFiltersResult> _taskCompletion;

        private ISet<string> _defaultEntityTypes = new HashSet<string>();
        private ISet<string> _selectedEntityTypes = new HashSet<string>();
        private string _selectedEntityTypesText;
        private bool _showOfflineEntities;
        /// <summary>
        /// Starts from the definition's default. The constructor replaces it only when the role
        /// defines this setting.
        /// </summary>
        private bool _canShowOfflineEntities = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;

        public ISet<string> SelectedEntityTypes
        {
            get => _selectedEntityTypes;
            // SetProperty is given OnSelectedEntityTypesPropertyChanged, so assigning a set
            // through this property refreshes SelectedEntityTypesText.
            set => SetProperty(ref _selectedEntityTypes, value, OnSelectedEntityTypesPropertyChanged);
        }

        public string SelectedEntityTypesText
        {
            get => _selectedEntityTypesText;
            set => SetProperty(ref _selectedEntityTypesText, value);
        }

        public bool ShowOfflineEntities
        {
            get => _showOfflineEntities;
            set => SetProperty(ref _showOfflineEntities, value);
        }

        public bool CanShowOfflineEntities
        {
            get => _canShowOfflineEntities;
            set => SetProperty(ref _canShowOfflineEntities, value);
        }

        public IActionCommand CancelCommand { get; }
        public IActionCommand DoneCommand { get; }
        public IActionCommand ResetDefaultCommand { get; }
        public IAsyncCommand SelectEntityTypesCommand { get; }

        public EntityBrowserFiltersPageViewModel(INavigationService navigationService,
            IValueSelectionService valueSelectionService,
            IRoleAdvancedSettingsService roleAdvancedSettingsService,
            ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _valueSelectionService = valueSelectionService;
            CancelCommand = CreateCommand(OnCancelCommandExecute, OnCommandCanExecute);
            DoneCommand = CreateCommand(OnDoneCommandExecute, OnCommandCanExecute);

            ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute, OnCommandCanExecute);
            SelectEntityTypesCommand = CreateCommand(OnSelectEntityTypesCommandExecuteAsync);
            // When the role forbids offline entities, ShowOfflineEntities is forced to false.
            // InitializeAsync will then not copy the caller's value.
            if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out bool canShowOfflineEntities))
            {
                CanShowOfflineEntities = canShowOfflineEntities;
                if (!canShowOfflineEntities)
                {
                    ShowOfflineEntities = false;
                }
            }
        }

        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            if (parameters is EntityBrowserFiltersParameters pageParameters)
            {
                _taskCompletion = pageParameters.TaskCompletion;
                _defaultEntityTypes = pageParameters.DefaultEntityTypes;
                // A null or empty incoming selection falls back to a new copy of the defaults, so
                // the page does not open with nothing selected. A non-empty incoming set is used
                // as given, not copied.
                SelectedEntityTypes = pageParameters.SelectedEntityTypes is {Count: >0} selectedEntities
                    ? selectedEntities
                    : _defaultEntityTypes.ToHashSet();

                // The caller's offline choice is applied only when the role allows it. Otherwise
                // the constructor's false stays.
                if (CanShowOfflineEntities)
                {
                    ShowOfflineEntities = pageParameters.ShowOfflineEntities;
                }
            }
        }

        private void OnCancelCommandExecute()
        {
            // A null result is how the caller tells a cancel from a confirmed filter. TrySetResult
            // ignores any completion after the first.
            _taskCompletion?.TrySetResult(null);
        }

        private bool OnCommandCanExecute()
        {
            return !IsBusy;
        }

        private void OnDoneCommandExecute()
        {
            // The result gets its own HashSet, so the caller's set is independent of the page's. A
            // null selection becomes an empty set.
            _taskCompletion?.TrySetResult(new EntityBrowserFiltersResult
            {
                ShowOfflineEntities = ShowOfflineEntities,
                SelectedEntityTypes = new HashSet<string>(SelectedEntityTypes ?? Enumerable.Empty<string>())
            });
        }

        private void OnResetDefaultCommandExecute()
        {
            // Restores the selection to a new copy of the defaults, so later edits cannot alter
            // _defaultEntityTypes. This does not complete the task; the user still has to press
            // Done.
            SelectedEntityTypes = _defaultEntityTypes.ToHashSet();
            ShowOfflineEntities = false;
        }

        private async Task OnSelectEntityTypesCommandExecuteAsync()
        {
            // Opens a multi-selection picker limited to the default types, with the current set
            // preselected. The callback replaces the selection with a new set and recomputes the
            // summary text.
            await _valueSelectionService
                .Title(ResourcesProvider.GetString("STR_ENTITY_TYPES", false))
                .WithSelectionMode(SelectionModeFlags.Multiple)
                .WithValueSelectionFactory<string>(builder => builder.UseDisplayNameConverter(new EntityTypeToStringConverter())
                                                                    .SelectFrom(_defaultEntityTypes)
                                                                    .WithInitialSelection(SelectedEntityTypes))
                .RunWithEnumerableResult(entityTypesResult =>
                                         {
                                             SelectedEntityTypes = entityTypesResult.ToHashSet();
                                             UpdateEntityTypesText();
                                         });
        }

        private void OnSelectedEntityTypesPropertyChanged()
        {
            UpdateEntityTypesText();
        }

        private void UpdateEntityTypesText()
        {
            // Example with defaults {A,B,C}: a null, empty or {A,B,C} selection shows the "all"
            // string; {B} shows B's friendly name; {A,C} formats STR_X_SELECTED with 2. With empty
            // defaults, All is true, so the text is always "all".
            if ((SelectedEntityTypes is not {Count: >0}) || _defaultEntityTypes.All(i => SelectedEntityTypes.Contains(i)))
            {
                SelectedEntityTypesText = ResourcesProvider.GetString("STR_ALL", false);
            }
            else if (SelectedEntityTypes is {Count: 1})
            {
                SelectedEntityTypesText = EntityTypesHelper.GetFriendlyName(SelectedEntityTypes.FirstOrDefault());
            }
            else
            {
                SelectedEntityTypesText = string.Format(ResourcesProvider.GetString("STR_X_SELECTED", false), SelectedEntityTypes.Count);
            }
        }
    }
}
