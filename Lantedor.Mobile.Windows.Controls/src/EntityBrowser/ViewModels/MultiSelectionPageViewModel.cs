/*
 * Backs a page where the user toggles entities on and off from a list passed in through
 * MultiSelectionParameters, along with a TaskCompletionSource. The IEntityItem objects are the
 * caller's own instances, and their IsMultiSelected and IsSelected flags are changed in place.
 * OnNavigatedTo fills Entities and marks each item selected. Done completes the task with the
 * selected items, and Cancel completes it with null. The title is recomputed from the flags after
 * navigation and after each toggle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    public class MultiSelectionPageViewModel : PageViewModelBase
    {
        private TaskCompletionSource<List<IEntityItem>> _taskCompletion;
        private string _entitySelectionTitle;

        public IActionCommand UnselectAllCommand { get; }
        public IActionCommand DoneCommand { get; }
        public IActionCommand<IEntityItem> SelectItemCommand { get; }
        public IActionCommand CancelCommand { get; }

        public string EntitySelectionTitle
        {
            get => _entitySelectionTitle;
            set => SetProperty(ref _entitySelectionTitle, value);
        }

        public ObservableCollection<IEntityItem> Entities { get; set; } = new();

        public MultiSelectionPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            UnselectAllCommand = commandBuilder.Build(OnUnselectAllCommandExecute, OnUnselectAllCommandCanExecute);
            DoneCommand = CreateCommand(OnDoneCommandExecute, OnCommandCanExecute);
            SelectItemCommand = commandBuilder.Build<IEntityItem>(OnSelectItemCommandExecute);
            CancelCommand = CreateCommand(OnCancelCommandExecute, OnCommandCanExecute);
        }

        private void OnSelectItemCommandExecute(IEntityItem item)
        {
            // IsSelected and IsMultiSelected are set together, so the item's two flags stay in
            // step.
            if (item.IsMultiSelected)
            {
                item.IsSelected = false;
                item.IsMultiSelected = false;
            }
            else
            {
                item.IsSelected = true;
                item.IsMultiSelected = true;
            }
            UpdateTitle();
        }

        private void OnDoneCommandExecute()
        {
            if (Entities.Any())
            {
                var selectedItems  = Entities
                    .Where(x => x.IsMultiSelected);
                // Returns the flagged items in their order in Entities.
                _taskCompletion?.TrySetResult(selectedItems.ToList());
            }
            else
            {
                // An empty list rather than null, so the caller can tell "nothing to choose from"
                // apart from a cancel.
                _taskCompletion?.TrySetResult(new List<IEntityItem>());
            }
        }

        private void OnCancelCommandExecute()
        {
            if (Entities.Any())
            {
                // Cancel puts every item back to selected, matching how OnNavigatedTo started
                // them. This matters because the toggles were made on the caller's shared objects.
                Entities.ForEach(x => x.IsMultiSelected = true);
            }
            _taskCompletion?.TrySetResult(null);
        }

        private bool OnCommandCanExecute()
        {
            return !IsBusy;
        }

        private void OnUnselectAllCommandExecute()
        {
            // Clears only IsMultiSelected; IsSelected is left as it was.
            Entities.ForEach(x => x.IsMultiSelected = false);
        }

        /// <summary>
        /// Enabled only while there is at least one entity.
        /// </summary>
        private bool OnUnselectAllCommandCanExecute() => Entities.Any();

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            
            if (parameters is MultiSelectionParameters pageParameters)
            {
                // Items are appended to the existing Entities collection, and every incoming
                // entity starts out selected.
                var temp = new ObservableCollection<IEntityItem>(pageParameters.Entities);
                foreach (var entity in temp)
                {
                    entity.IsMultiSelected = true;
                    Entities.Add(entity);
                }
                _taskCompletion = pageParameters.TaskCompletion;
            }
            // Runs even when the parameters are not MultiSelectionParameters; in that case it
            // counts whatever Entities already holds.
            UpdateTitle();
        }

        /// <summary>
        /// For example, 3 of 5 items flagged gives STR_X_SELECTED formatted with 3.
        /// </summary>
        private void UpdateTitle() => EntitySelectionTitle = string.Format(ResourcesProvider.GetString("STR_X_SELECTED", false), Entities.Count(x => x.IsMultiSelected));
    }
}
