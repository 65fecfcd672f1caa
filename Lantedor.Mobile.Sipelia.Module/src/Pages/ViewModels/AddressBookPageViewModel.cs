/*
 * Runs the address book page: it starts a background contact refresh when the view model is built,
 * builds the tab list once, and shows the title of the selected tab. InitializeAsync publishes the
 * tabs and gives each one OpenDrawer as its contact-selection callback, so picking a contact sends
 * it to the current drawer. The drawer's DrawerHidden event clears every tab's selection, and
 * Destroy does the same and detaches from the drawer. The drawer is set from outside through
 * DrawerViewModel, and OpenDrawer does nothing until it has been set.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Data.Models.Interfaces;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.UI.Components;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class AddressBookPageViewModel : PageViewModelBase
    {
        private readonly ILogger                                        _logger;
        /// <summary>
        /// Set from outside; while it is non-null, its DrawerHidden event is wired to
        /// OnDrawerHidden.
        /// </summary>
        private          IDrawerViewModel?                              _drawerViewModel;
        /// <summary>
        /// Built once in the constructor; the same instances are published, wired and cleared for
        /// the life of the view model.
        /// </summary>
        private readonly List<IAddressBookPageTabbedItemModel>          _addressBookTabs;

        private IList<ITabItemSource> _tabItemsSource;

        public IAsyncCommand DoneCommand { get; }

        public IDrawerViewModel? DrawerViewModel
        {
            get => _drawerViewModel;
            set
            {
                // The old drawer is captured first because SetProperty overwrites the field, and
                // it is needed afterwards to detach its handler.
                IDrawerViewModel? oldDrawerVM = _drawerViewModel;
                // SubscribeToDrawer reads the property, so it attaches to whichever drawer the
                // field holds when the callback runs; the old drawer is detached only when
                // SetProperty reports a change.
                if (SetProperty(ref _drawerViewModel, value, SubscribeToDrawer, nameof(DrawerViewModel)))
                {
                    UnsubscribeFromDrawer(oldDrawerVM);
                }
            }
        }

        public IList<ITabItemSource> TabItemsSource
        {
            get => _tabItemsSource;
            private set => SetProperty(ref _tabItemsSource, value);
        }

        public IActionCommand<ITabItemSource> OnTabItemSelectedCommand { get; }

        public AddressBookPageViewModel(
            INavigationService                                                navigationService,
            IAddressBookService                                               addressBookService,
            IAddressBookTabsGenerator                                         addressBookTabsGenerator,
            ILogger<AddressBookPageViewModel>                                 logger,
            ICommandBuilder                                                   commandBuilder)
            : base(navigationService, commandBuilder)
        {
            _logger = logger;
            DoneCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandDoneExecuteAsync);

            // Not awaited, so construction does not wait for the network; a failure is only logged
            // and never reaches the caller.
            addressBookService
                .RefreshContactsAsync()
                .OnException(ex => _logger.LogError(ex, "An error occured while fetching contacts"))
                .FireAndForget();

            // ToList enumerates the generator once, so later loops see the same tab objects rather
            // than fresh ones.
            _addressBookTabs = addressBookTabsGenerator.Generate().ToList();
            OnTabItemSelectedCommand = commandBuilder.Build<ITabItemSource>(OnTabItemSelectedCommandExecute);
        }

        private Task OnCommandDoneExecuteAsync()
            => NavigationService.GoBackAsync(true);

        private void OnDrawerHidden(object? sender, DrawerHiddenEventArgs args)
                => ClearAllItemSelected();

        private void OnTabItemSelectedCommandExecute(ITabItemSource? selectedTabItemSource)
        {
            // A null selection gives an empty title rather than leaving the previous one.
            this.Title = selectedTabItemSource?.Title ?? string.Empty;
        }

        protected override void Destroy(bool destroying)
        {
            // There is no catch, so an exception from clearing or detaching still propagates, but
            // only after base.Destroy has run.
            try
            {
                if (destroying)
                {
                    ClearAllItemSelected();
                    UnsubscribeFromDrawer(DrawerViewModel);
                }
            }
            finally
            {
                base.Destroy(destroying);
            }
        }

        public override Task InitializeAsync(NavigationParameters? parameters)
        {
            // A new list holding the same tab objects, so assigning it raises a change for
            // TabItemsSource even when InitializeAsync runs again.
            TabItemsSource = new List<ITabItemSource>(_addressBookTabs);
            foreach (var item in _addressBookTabs)
            {
                // Calling this again replaces the callback rather than stacking a second one only
                // if the tab stores a single action.
                item.SetContactSelectionAction(OpenDrawer);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Called when the drawer hides and on destroy, so no tab keeps a contact marked once the
        /// drawer is gone.
        /// </summary>
        private void ClearAllItemSelected()
        {
            foreach (var item in _addressBookTabs)
            {
                item.ClearContactSelection();
            }
        }

        private void OpenDrawer(object? content)
        {
            try
            {
                // With no drawer set, the null-conditional skips the whole chain and the selection
                // is silently ignored. The content is wrapped in a one-item list.
                DrawerViewModel
                    ?.SetRequestedAsync(
                        new List<object> { content })
                    .OnException(ex =>
                    {
                        // Covers failures of the asynchronous request; the surrounding catch
                        // covers exceptions thrown synchronously while starting it.
                        _logger.LogError(ex, "Unable to display an contact in the drawer");
                    })
                    .FireAndForget();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while selecting contact");
            }
        }

        private void SubscribeToDrawer()
        {
            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden += OnDrawerHidden;
            }
        }

        private void UnsubscribeFromDrawer(IDrawerViewModel? drawerViewModel)
        {
            if (drawerViewModel != null)
            {
                drawerViewModel.DrawerHidden -= OnDrawerHidden;
            }
        }
    }
}
