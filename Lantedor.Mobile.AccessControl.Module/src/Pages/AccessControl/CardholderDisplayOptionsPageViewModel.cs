/*
 * Holds the state and commands behind the cardholder display options page. InitializeAsync takes
 * the DisplayOptionsData object from DisplayOptionsParameters. Each command then sets properties
 * on that same object: a viewing mode, a sort order, or, for reset, the defaults for all of them.
 * Because the object is a reference supplied by the caller, whoever passed it in sees the changes,
 * and nothing is returned. Commands must not run before InitializeAsync has supplied the object,
 * because the field starts out null.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls;
#nullable enable
namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public sealed class CardholderDisplayOptionsPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// The null! only silences the nullable warning; the real value arrives through
        /// InitializeAsync.
        /// </summary>
        private DisplayOptionsData _displayOptionsData = null!;

        public DisplayOptionsData DisplayOptionsData
        {
            get => _displayOptionsData;
            // SetProperty covers replacing the whole object. The command handlers below change
            // properties inside it instead and never pass through this setter.
            set => SetProperty(ref _displayOptionsData, value);
        }

        public IActionCommand ChooseListViewCommand { get; }
        public IActionCommand ChooseTileViewCommand { get; }
        public IActionCommand ChooseFirstNameAscendingCommand { get; }
        public IActionCommand ChooseFirstNameDescendingCommand { get; }
        public IActionCommand ChooseLastNameAscendingCommand { get; }
        public IActionCommand ChooseLastNameDescendingCommand { get; }
        public IActionCommand ResetDefaultCommand { get; }

        public CardholderDisplayOptionsPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            // Each command is built once from a parameterless handler and exposed as a get-only
            // property, which is what the page's command bindings resolve.
            ChooseListViewCommand = commandBuilder.Build(OnChooseListViewCommandExecute);
            ChooseTileViewCommand = commandBuilder.Build(OnChooseTileViewCommandExecute);
            ChooseFirstNameAscendingCommand = commandBuilder.Build(OnChooseFirstNameAscendingCommandExecute);
            ChooseFirstNameDescendingCommand = commandBuilder.Build(OnChooseFirstNameDescendingCommandExecute);
            ChooseLastNameAscendingCommand = commandBuilder.Build(OnChooseLastNameAscendingCommandExecute);
            ChooseLastNameDescendingCommand = commandBuilder.Build(OnChooseLastNameDescendingCommandExecute);
            ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute);
        }

        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            // Base initialization runs first. Any other parameter type is ignored and leaves
            // DisplayOptionsData unset.
            await base.InitializeAsync(parameters);
            if (parameters is DisplayOptionsParameters displayOptionsParameters)
            {
                // The ! asserts that the incoming data is non-null; nothing checks it here.
                DisplayOptionsData = displayOptionsParameters.DisplayOptionsData!;
            }
        }

        private void OnChooseListViewCommandExecute()
        {
            DisplayOptionsData.CollectionViewingMode = CollectionViewingMode.List;
        }

        private void OnChooseTileViewCommandExecute()
        {
            DisplayOptionsData.CollectionViewingMode = CollectionViewingMode.Tile;
        }

        private void OnChooseFirstNameAscendingCommandExecute()
        {
            // The four sort handlers differ only in the enum value they store, and each overwrites
            // the previous choice, so one sort order is active at a time.
            DisplayOptionsData.CardholderSortingOptions = CardholderSortingOptions.FirstNameAscending;
        }

        private void OnChooseFirstNameDescendingCommandExecute()
        {
            DisplayOptionsData.CardholderSortingOptions = CardholderSortingOptions.FirstNameDescending;
        }

        private void OnChooseLastNameAscendingCommandExecute()
        {
            DisplayOptionsData.CardholderSortingOptions = CardholderSortingOptions.LastNameAscending;
        }

        private void OnChooseLastNameDescendingCommandExecute()
        {
            DisplayOptionsData.CardholderSortingOptions = CardholderSortingOptions.LastNameDescending;
        }

        private void OnResetDefaultCommandExecute()
        {
            // Viewing mode and sort order are reset to fixed values, while the three filter flags
            // come from the service's DefaultCardholderAccessStatusFilter.
            DisplayOptionsData.CollectionViewingMode = CollectionViewingMode.List;
            // Copying flag by flag keeps the existing filter object in place. The two-way switches
            // therefore keep writing to it and never into the service's default instance.
            DisplayOptionsData.CardholderAccessStatusFilter.ShowActive = AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowActive;
            DisplayOptionsData.CardholderAccessStatusFilter.ShowInactive = AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowInactive;
            DisplayOptionsData.CardholderAccessStatusFilter.ShowExpired = AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowExpired;
            DisplayOptionsData.CardholderSortingOptions = CardholderSortingOptions.FirstNameAscending;
        }
    }
}
