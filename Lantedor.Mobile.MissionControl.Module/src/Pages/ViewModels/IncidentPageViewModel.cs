/*
 * Drives the incident list page. It exposes the incident provider's shared collection, restores
 * and saves the user's incident filter through session data, pages incidents in batches of 25,
 * keeps one incident selected, and opens the drawer, trigger and filter pages. InitializeAsync
 * restores the saved filter and initializes the provider before giving it that filter. Reloads are
 * requested by setting IsRefreshing, which happens on a fresh navigation, a role reconnection or a
 * changed filter; OnRefreshExecuteAsync does the fetch and clears the flag. Destroy undoes the
 * event subscriptions to the collection, the role connection and the drawer, and it disposes the
 * provider.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Exceptions;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Linq;
using System.Collections.Generic;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels
{
    [PrivilegeUsage("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}")]
    public sealed class IncidentPageViewModel : PageViewModelBase
    {
        private readonly IIncidentProvider _incidentProvider;
        /// <summary>
        /// Fixed key under which the user's filter is loaded from and saved to session data.
        /// Changing it would stop previously saved filters from being found.
        /// </summary>
        private readonly Guid _incidentFilterId = Guid.Parse("24f91b29-208e-4fe4-a819-8db3a4ef9b3f");
        /// <summary>
        /// One filter instance lives as long as the page. It is updated in place with Copy and
        /// handed to the provider as UserFilter.
        /// </summary>
        private readonly IncidentFilterData _incidentFilterData = new IncidentFilterData();
        private readonly IIncidentTriggerService _incidentTriggerService;
        private readonly IGeolocationService _geolocationService;
        private readonly IToastMessageService _toastService;
        private readonly ISessionData _sessionData;
        private readonly IRoleConnectionStateService _roleConnectionStateService;
        private readonly ILogger _logger;
        /// <summary>
        /// The currently highlighted item. SelectIncident keeps this field and the item's
        /// IsSelected flag in step.
        /// </summary>
        private IIncidentItem _selectedIncident;
        private int _incidentsCount;
        private bool _isShownModal;
        private IDrawerViewModel _drawerViewModel;
        private bool _isLicenseExceeded;
        private bool _isRefreshing;
        private bool _isLoadingNextIncidents;

        public IActionCommand RefreshCommand { get; }
        public IActionCommand GetNextIncidentsCommand { get; private set; }
        public IActionCommand<IncidentItem> SelectCommand { get; }
        public IActionCommand DoneCommand { get; }
        public IAsyncCommand TriggerIncidentCommand { get; }
        public IAsyncCommand FilterCommand { get; }
        public ObservableRangeCollection<IncidentItem> Incidents { get; }
        public int IncidentsCount
        {
            get => _incidentsCount;
            private set => SetProperty(ref _incidentsCount, value, () => IncidentsCount);
        }
        public bool IsShownModal
        {
            get => _isShownModal;
            set => SetProperty(ref _isShownModal, value, () => IsShownModal);
        }
        public IDrawerViewModel DrawerViewModel
        {
            get => _drawerViewModel;
            set => SetProperty(ref _drawerViewModel, value, () => DrawerViewModel, OnDrawerChanged);
        }

        public bool CanTriggerIncident { get; }

        public bool IsLicenseExceeded
        {
            get => _isLicenseExceeded;
            set => SetProperty(ref _isLicenseExceeded, value, () => IsLicenseExceeded);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value, () => IsRefreshing);
        }

        public bool IsLoadingNextIncidents
        {
            get => _isLoadingNextIncidents;
            set => SetProperty(ref _isLoadingNextIncidents, value, () => IsLoadingNextIncidents);
        }

        public IncidentPageViewModel(
            INavigationService navigationService,
            IIncidentProvider incidentProvider,
            IIncidentTriggerService triggerIncidentService,
            IGeolocationService geolocationService,
            ISessionData sessionData,
            IToastMessageService toastService,
            IRoleConnectionStateService roleConnectionStateService,
            ICommandBuilder commandBuilder,
            ILogger<IncidentPageViewModel> logger)
            : base(navigationService, commandBuilder)
        {
            _incidentProvider = incidentProvider;
            _incidentTriggerService = triggerIncidentService;
            _geolocationService = geolocationService;
            _sessionData = sessionData;
            _toastService = toastService;
            _roleConnectionStateService = roleConnectionStateService;
            _logger = logger;

            // This is the provider's own collection, not a copy, so provider fetches show up here
            // directly. IncidentsCount starts at 0 and is updated only when the collection raises
            // CollectionChanged.
            Incidents = incidentProvider.Incidents;
            TriggerIncidentCommand = CreateCommand(OnTriggerIncidentCommandExecuteAsync, () => CanTriggerIncident);
            FilterCommand = CreateCommand(OnFilterCommandExecuteAsync);
            SelectCommand = commandBuilder.Build<IncidentItem>(OnSelectCommandExecute, OnSelectCommandCanExecute);
            // The refresh is started without being awaited, and exceptions that escape it are
            // logged, not surfaced through the command.
            RefreshCommand = commandBuilder.Build(() => OnRefreshExecuteAsync().OnException(exc => logger.LogError(exc, "Exception while refreshing the incident page view model")).FireAndForget());
            GetNextIncidentsCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted().Build(OnGetNextIncidentsCommandExecute, OnGetNextIncidentsCommandCanExecute);
            // Enablement is re-evaluated whenever IsShownModal changes, so Done is available only
            // when the page was opened modally.
            DoneCommand = commandBuilder
                .ThatObservesProperty(() => IsShownModal)
                .Build(OnDoneCommandExecute, () => IsShownModal);

            // Read once here, so the trigger command's enablement stays fixed for the page's
            // lifetime. The command's lambda reads it only when evaluated, so assigning it after
            // creating the command is fine.
            CanTriggerIncident = _incidentTriggerService.CanTriggerIncident;
            incidentProvider.Incidents.CollectionChanged += OnIncidentsCollectionChanged;
        }

        /// <inheritdoc />
        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            var defaultFilterData = new IncidentFilterData();
            // Load is given a fresh default filter as a fallback. The result is copied into the
            // long-lived instance instead of replacing it.
            _incidentFilterData.Copy(_sessionData.Load(_incidentFilterId, defaultFilterData));

            // The provider is initialized before the filter is assigned to it as UserFilter.
            await _incidentProvider.InitializeAsync(false);
            _incidentProvider.UserFilter = _incidentFilterData;

            IsShownModal = parameters.IsNavigationModal;
            if (parameters is IncidentParameters incidentParameters)
            {
                // If the requested incident is not in the list yet, SelectIncident selects
                // nothing.
                SelectIncident(incidentParameters.IncidentToHighlight);
            }
        }

        public override Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // When navigation to this page arrives with IncidentParameters, this instance
            // highlights the incident itself and returns false, so the navigation does not go
            // ahead.
            if (parameters is IncidentParameters incidentParameters)
            {
                SelectIncident(incidentParameters.IncidentToHighlight);
                return Task.FromResult(false);
            }
            return base.CanNavigateAsync(parameters);
        }

        /// <inheritdoc />
        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            // Subscribed on each arrival and removed in OnNavigatedFrom and Destroy, so a role
            // reconnection triggers a refresh only while the page is shown.
            _roleConnectionStateService.Connected += OnRoleConnection;

            // Coming back to the page keeps the current list and selection without a reload.
            if (parameters.IsNavigatingBack)
            {
                return;
            }

            // Sets the refresh flag here instead of fetching. OnRefreshExecuteAsync clears it in
            // its finally block.
            IsRefreshing = true;
        }

        /// <inheritdoc />
        public override async Task OnNavigatedFrom()
        {
            await base.OnNavigatedFrom();
            UnsubscribeFromRoleConnected();
        }

        /// <inheritdoc />
        public override bool OnAndroidBackButtonPressed()
        {
            // The back press counts as handled only when a drawer exists and reports it handled;
            // without a drawer the result is false.
            return DrawerViewModel?.OnAndroidBackButtonPressed() ?? false;
        }

        private async Task OnRefreshExecuteAsync()
        {
            IsBusy = true;
            try
            {
                // Reloads the first page of 25 incidents, then re-applies the previous selection
                // by id because the list may now hold new item instances. With nothing selected,
                // Guid.Empty is passed, and nothing ends up selected.
                await _incidentProvider.FetchFirstAsync(25);
                IsLicenseExceeded = false;
                Guid id = _selectedIncident?.Id ?? Guid.Empty;
                SelectIncident(id);
            }
            catch (MCLicenseExceededException)
            {
               // The flag stays true until a later fetch succeeds. Other errors are only logged
               // and leave the flag as it was.
               IsLicenseExceeded = true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error occured while querying");
            }
            finally
            {
                // Both flags are cleared on every path, so neither the refresh indicator nor the
                // busy state can stay set after a failure.
                IsRefreshing = false;
                IsBusy = false;
            }
        }

        private void OnDrawerChanged()
        {
            SubscribeDrawer();
        }

        private void OnIncidentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IncidentsCount = Incidents.Count;
        }

        private void OnDrawerHidden(object sender, DrawerHiddenEventArgs e)
        {
            SelectIncident(Guid.Empty);
        }

        private void OnRoleConnection(object sender, ConnectedEventArgs connectedEventArgs)
        {
            IsRefreshing = true;
        }

        private bool OnGetNextIncidentsCommandCanExecute()
        {
            // Paging is blocked once everything is loaded, and also while a refresh, another page
            // load or other busy work is running, so a next-page fetch does not start alongside
            // them.
            return !_incidentProvider.AllIncidentsLoaded && !IsBusy && !IsRefreshing && !IsLoadingNextIncidents;
        }

        private async void OnGetNextIncidentsCommandExecute()
        {
            try
            {
                IsLoadingNextIncidents = true;
                // Appends the next batch of 25 incidents. Unlike a refresh, it does not touch
                // IsBusy or re-apply the selection.
                await _incidentProvider.FetchNextAsync(25);
                IsLicenseExceeded = false;
            }
            catch (MCLicenseExceededException)
            {
                IsLicenseExceeded = true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error occured while retriving next batch of incidents");
            }
            finally
            {
                IsLoadingNextIncidents = false;
            }
        }

        private bool OnSelectCommandCanExecute(IncidentItem arg)
        {
            // Selecting needs a drawer to show the incident in. OnSelectCommandExecute checks for
            // it again before use.
            return DrawerViewModel is not null;
        }

        private async void OnSelectCommandExecute(IncidentItem incident)
        {
            if (DrawerViewModel is null) return;
            SelectIncident(incident.Id);
            // The item is marked selected before the drawer is asked to show it under this page's
            // descriptor id.
            await DrawerViewModel.SetRequestedAsync(new List<object>() { incident }, IncidentPageDescriptor.Id);
        }

        private void SelectIncident(Guid id)
        {
            // Trace: with A selected, SelectIncident(B) clears A and sets B. If B is not in
            // Incidents, nothing stays selected. SelectIncident(A) keeps A, or moves the flag to a
            // new instance that has A's id.
            if (_selectedIncident is not null && _selectedIncident.Id != id)
            {
                _selectedIncident.IsSelected = false;
                _selectedIncident = null;
            }

            var selectedIncident = Incidents.FirstOrDefault(i => i.Id == id);
            if (selectedIncident != null)
            {
                selectedIncident.IsSelected = true;
                _selectedIncident = selectedIncident;
            }
        }

        private void OnDoneCommandExecute()
        {
            // IsShownModal is passed so the back navigation matches how the page was opened. The
            // returned task is not awaited.
            NavigationService.GoBackAsync(IsShownModal);
        }

        private async Task OnTriggerIncidentCommandExecuteAsync()
        {
            DeviceGeolocation currentPosition = await _geolocationService.GetPositionAsync();
            // Without a device position, the trigger page opens with no location. Otherwise the
            // position is passed in, flagged as the current device location.
            if (currentPosition == null)
            {
                await _incidentTriggerService.NavigateToTriggerIncidentAsync(null);
            }
            else
            {
                var location = new IncidentLocation(currentPosition.Latitude, currentPosition.Longitude)
                {
                    IsCurrentDeviceLocation = true
                };
                await _incidentTriggerService.NavigateToTriggerIncidentAsync(location);
            }
        }

        private async Task OnFilterCommandExecuteAsync()
        {
            // The filter page gets a copy, so edits made there cannot change the active filter
            // unless they are returned and applied below.
            var incidentFilterData = new IncidentFilterData();
            incidentFilterData.Copy(_incidentFilterData);
            var parameters = new IncidentFilterParameters(incidentFilterData);

            bool needsRefresh = false;

            IsBusy = true;

            try
            {
                var filterResultResponse = await NavigationService.NavigateAsyncWithResult<IncidentFilterResults>(Pages.IncidentFilter.Id, parameters, true);
                var filterResults = filterResultResponse.Result;
                // Only a non-null result that differs from the current filter is applied: it is
                // copied in, saved, given to the provider, and a refresh is flagged. Cancelling or
                // returning an unchanged filter causes no reload.
                if (filterResults != null && !_incidentFilterData.Equals(filterResults.IncidentFilterData))
                {
                    _incidentFilterData.Copy(filterResults.IncidentFilterData);
                    _sessionData.Save(_incidentFilterId, _incidentFilterData);
                    _incidentProvider.UserFilter = _incidentFilterData;
                    needsRefresh = true;
                }
            }
            catch (Exception e)
            {
                // If the filter page fails to open, the error is logged, a short toast is shown,
                // and the filter stays unchanged.
                _logger.LogError(e, "An error has occurred while opening filter page");
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE", false));
            }
            finally
            {
                IsBusy = false;
            }

            // The refresh is requested after the finally block has cleared IsBusy, so IsBusy is
            // already false when the refresh is flagged.
            if (needsRefresh)
            {
                IsRefreshing = true;
            }
        }

        private void SubscribeDrawer()
        {
            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden += OnDrawerHidden;
            }
        }

        private void UnsubscribeDrawer()
        {
            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden -= OnDrawerHidden;
            }
        }

        private void UnsubscribeFromRoleConnected()
        {
            // Removing a handler that is not subscribed has no effect, so calling this from both
            // OnNavigatedFrom and Destroy is harmless.
            _roleConnectionStateService.Connected -= OnRoleConnection;
        }

        protected override void Destroy(bool destroying)
        {
            base.Destroy(destroying);

            // Cleanup runs only when destroying is true. It removes this page's handlers and
            // disposes the provider that was injected into the constructor.
            if (!destroying) return;
            UnsubscribeFromRoleConnected();
            UnsubscribeDrawer();
            _incidentProvider.Incidents.CollectionChanged -= OnIncidentsCollectionChanged;
            _incidentProvider.Dispose();
        }
    }
}
