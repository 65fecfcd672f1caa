/*
 * Drives the page for raising an incident. The user picks an incident type, an optional location
 * (none, a map coordinate or an entity) and a comment, and the trigger command then sends the
 * incident to the API and navigates back. Navigation parameters can seed the location and supply a
 * resolver callback that looks up the area on a background thread inside an execution scope.
 * Choosing a location by hand ends that scope, so a late resolver result is dropped. Changes to
 * LocationChoice and LocationName both go through UpdateLocationNames, which keeps the per-choice
 * name properties in step.
 */
#nullable enable
namespace Lantedor.Mobile.MissionControl.Pages.ViewModels
{
    using Lantedor.Client;
    using Lantedor.Mobile.Core.Commands;
    using Lantedor.Mobile.Core.Helpers;
    using Lantedor.Mobile.Core.Mvvm;
    using Lantedor.Mobile.Core.Navigation;
    using Lantedor.Mobile.Core.Services;
    using Lantedor.Mobile.Core.Services.Commands;
    using Lantedor.Mobile.Interfaces;
    using Lantedor.Mobile.Interfaces.Data;
    using Lantedor.Mobile.Interfaces.Services;
    using Lantedor.Mobile.Interfaces.Services.Role;
    using Lantedor.Mobile.MissionControl.Data;
    using Lantedor.Mobile.MissionControl.Enums;
    using Lantedor.Mobile.MissionControl.Extension;
    using Lantedor.Mobile.MissionControl.Models.Commands;
    using Lantedor.Mobile.MissionControl.Pages;
    using Lantedor.Mobile.MissionControl.PersistentSettings;
    using Lantedor.Mobile.MissionControl.Services.Api;
    using Lantedor.Mobile.Windows.Controls.Helpers;
    using Lantedor.Mobile.Windows.Controls.Pages;
    using Lantedor.Resources;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Workspace;
    using Lantedor.Workspace.Attributes;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// The attribute and CanEnterComment use the same privilege id string.
    /// </summary>
    [PrivilegeUsage("{269B79D9-003D-4647-BA58-605D03B1CAD3}")]
    public sealed class IncidentTriggerPageViewModel : PageViewModelBase
    {
        private readonly ILogger logger;

        private readonly IMCIncidentApiService incidentApiService;

        private readonly IToastMessageService toastMessageService;

        private readonly IMCPersistentSettings mcPersistentSettings;

        private readonly IUserIdentityClaimsService userIdentityClaimsService;

        private readonly IPageDialogService pageDialogService;

        private readonly IAvailableFeaturesService availableFeaturesService;

        private readonly IExecutionScopeService executionScopeService;

        private readonly IThreadService threadService;

        /// <summary>
        /// Starts at the setting definition's default; the constructor overwrites it only when the
        /// role's advanced settings hold a value. The entity browser shows offline entities only
        /// when both this and the user's persisted filter flag are true.
        /// </summary>
        private bool CanShowOfflineEntities { get; } = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;

        private readonly IEntityGetter entityGetter;

        private bool IsPrivilegeGranted(string id) => this.userIdentityClaimsService.HasPrivilege(id);

        private LocationChoice locationChoice;
        public LocationChoice LocationChoice
        {
            get => this.locationChoice;

            // Every change re-runs UpdateLocationNames, so the coordinate and entity name
            // properties follow the new choice.
            set => this.SetProperty(ref this.locationChoice, value, this.OnLocationChoicePropertyChanged);
        }

        private readonly IAllowedEntityTypeService allowedEntityTypeService;

        private IncidentTypeItem? selectedIncidentType;
        public IncidentTypeItem? SelectedIncidentType
        {
            get => this.selectedIncidentType;

            // Bindings to IsSelectedIncidentTypeChosen are told to re-read it, because that value
            // is derived from this property.
            set => this.SetProperty(ref this.selectedIncidentType, value, () => this.RaisePropertyChanged(nameof(this.IsSelectedIncidentTypeChosen)));
        }

        /// <summary>
        /// A default IncidentLocation has no entity id and no coordinates, which
        /// GetChoiceFromLocation maps to LocationChoice.None.
        /// </summary>
        private IncidentLocation incidentLocation = new IncidentLocation();
        public IncidentLocation Location
        {
            get => this.incidentLocation;

            set => this.SetProperty(ref this.incidentLocation, value);
        }

        private bool isResolvingArea;
        public bool IsResolvingArea
        {
            get => this.isResolvingArea;

            set => this.SetProperty(ref this.isResolvingArea, value);
        }

        /// <summary>
        /// Set from the navigation parameters or from the last map pick, and used to size the map
        /// view when reopening it; null falls back to a fixed 500 size.
        /// </summary>
        private GeoBoundsSize? geoBoundsSize;

        /// <summary>
        /// Only its status is read, in GetLocationNameFromChoice, to choose between the "locating"
        /// text and the selected-location text.
        /// </summary>
        private Task? incidentAreaResolverTask;

        private string? locationName;
        public string? LocationName
        {
            get => this.locationName;

            // Renaming also re-runs UpdateLocationNames, so the visible per-choice name follows.
            set => this.SetProperty(ref this.locationName, value, this.OnLocationNamePropertyChanged);
        }

        private string? coordinatesLocationName;
        public string? CoordinatesLocationName
        {
            get => this.coordinatesLocationName;

            set => this.SetProperty(ref this.coordinatesLocationName, value);
        }

        private string? entityLocationName;
        public string? EntityLocationName
        {
            get => this.entityLocationName;

            set => this.SetProperty(ref this.entityLocationName, value);
        }

        public string? Comment { get; set; }

        public bool CanEnterComment => this.IsPrivilegeGranted("{269B79D9-003D-4647-BA58-605D03B1CAD3}");

        public IAsyncCommand ChooseIncidentType { get; }

        public IActionCommand ChooseNoneCommand { get; }

        public IAsyncCommand ChooseCoordinateCommand { get; }

        public IAsyncCommand ChooseEntityCommand { get; }

        public IAsyncCommand TriggerCommand { get; }

        public IAsyncCommand CancelCommand { get; }

        /// <summary>
        /// A type whose id is Guid.Empty counts as not chosen, which keeps the trigger command
        /// disabled.
        /// </summary>
        public bool IsSelectedIncidentTypeChosen => this.SelectedIncidentType != null && this.SelectedIncidentType.Id != Guid.Empty;

        public IncidentTriggerPageViewModel(
            INavigationService navigationService,
            IAllowedEntityTypeService allowedEntityTypeService,
            IMCIncidentApiService incidentApiService,
            IToastMessageService toastMessageService,
            IUserIdentityClaimsService userIdentityClaimsService,
            IPageDialogService pageDialogService,
            IMCPersistentSettings mcPersistentSettings,
            IRoleAdvancedSettingsService roleAdvancedSettingsService,
            IAvailableFeaturesService availableFeaturesService,
            IExecutionScopeService executionScopeService,
            IThreadService threadService,
            IEntityGetter entityGetter,
            ILogger<IncidentTriggerPageViewModel> logger,
            ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            this.incidentApiService = incidentApiService;
            this.toastMessageService = toastMessageService;
            this.allowedEntityTypeService = allowedEntityTypeService;
            this.toastMessageService = toastMessageService;
            this.userIdentityClaimsService = userIdentityClaimsService;
            this.pageDialogService = pageDialogService;
            this.availableFeaturesService = availableFeaturesService;
            this.mcPersistentSettings = mcPersistentSettings;
            this.threadService = threadService;
            this.entityGetter = entityGetter;
            this.executionScopeService = executionScopeService;
            this.logger = logger;

            this.ChooseIncidentType = this.CreateCommand(this.ExecuteChooseIncidentTypeAsync);
            this.ChooseNoneCommand = commandBuilder.Build(this.ExecuteChooseNoneCommand);
            this.ChooseCoordinateCommand = this.CreateCommand(this.ExecuteChooseCoordinateCommandAsync);
            this.ChooseEntityCommand = this.CreateCommand(this.ExecuteChooseEntityCommandAsync);
            // Trigger can run only with a real incident type and while not busy;
            // ExecuteTriggerCommandAsync sets IsBusy for its whole run.
            this.TriggerCommand = commandBuilder.Build(this.ExecuteTriggerCommandAsync, () => this.IsSelectedIncidentTypeChosen && !this.IsBusy);
            this.CancelCommand = commandBuilder.Build(async () => await navigationService.GoBackAsync(activateFallbackPage: true));

            // Without a role-level value, the default set on the property initializer stays.
            if (roleAdvancedSettingsService.TryGetValue<bool>(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out var canShowOfflineEntities))
            {
                this.CanShowOfflineEntities = canShowOfflineEntities;
            }
        }

        /// <summary>
        /// Applies incoming IncidentTriggerParameters: stores the map bounds, optionally starts
        /// background area resolution, then sets location, choice and name from the parameters.
        /// Parameters of any other type leave the page state unchanged.
        /// </summary>
        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            if (parameters is IncidentTriggerParameters param)
            {
                this.geoBoundsSize = param.GeoBoundsSize;

                var incidentAreaResolver = param.IncidentAreaResolver;

                if (incidentAreaResolver != null)
                {
                    // Stays true until the scope's token is cancelled, which the registration
                    // below turns back to false.
                    this.IsResolvingArea = true;

                    var incidentAreaResolvingExecutionScope = this.executionScopeService.BeginScope();
                    // We don't care if the task was completed or canceled: ending the scope
                    // cancels its token.
                    incidentAreaResolvingExecutionScope.CancellationToken.Register(() => this.IsResolvingArea = false);

                    // The task is stored so GetLocationNameFromChoice can show the "locating" text
                    // while it runs. The assignments after this block execute right away, without
                    // waiting for the resolver, so a coordinate choice that is not the device
                    // location first shows that "locating" text.
                    this.incidentAreaResolverTask = this.threadService.InvokeOnBackgroundThreadAsync(async () =>
                    {
                        // Stays Guid.Empty when the resolver or the entity lookup throws, which
                        // later keeps the location passed in.
                        var areaId = Guid.Empty;
                        IEntity? area = null;

                        var cancellationToken = incidentAreaResolvingExecutionScope.CancellationToken;

                        try
                        {
                            areaId = await incidentAreaResolver(cancellationToken);
                            area = await this.entityGetter.GetEntityAsync<IEntity>(areaId, cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            // Ending the scope cancels the token, so exceptions raised after that
                            // are expected and are not logged as failures.
                            if (!cancellationToken.IsCancellationRequested)
                            {
                                this.logger.LogError(ex, "Locating incident with long running task failed");
                            }
                        }

                        // Property changes below feed bindings, so they are applied on the main
                        // thread.
                        await this.threadService.InvokeOnMainThreadAsync(() =>
                        {
                            // If a manual choice (none, entity or coordinate) has already ended
                            // the scope, the resolved area is discarded so it cannot overwrite the
                            // user's pick.
                            if (incidentAreaResolvingExecutionScope.HasEnded == false)
                            {
                                this.executionScopeService.EndScope();
                                // Keeps the latitude, longitude and device-location flag already
                                // set and only swaps in the resolved area. If resolving failed or
                                // was cancelled, areaId stays Guid.Empty and the location passed
                                // in is kept.
                                if (areaId != Guid.Empty)
                                {
                                    this.Location = new IncidentLocation(areaId, this.Location.Latitude, this.Location.Longitude)
                                    {
                                        IsCurrentDeviceLocation = this.Location.IsCurrentDeviceLocation,
                                    };
                                }
                                // Falls back to the generic selected-location label when no area
                                // entity was obtained.
                                this.LocationName = area is not null ? area.Name : ResourcesProvider.GetString("STE_LABEL_MAP_SELECTED_LOCATION");
                            }
                        });
                    });
                }

                // A null location in the parameters becomes an empty one, which maps to
                // LocationChoice.None and an empty name.
                this.Location = param.Location ?? new IncidentLocation();
                this.LocationChoice = this.GetChoiceFromLocation();
                // The entity name is required when the location maps to an entity; the guard in
                // GetLocationNameFromChoice throws on a blank name.
                this.LocationName = this.GetLocationNameFromChoice(param.EntityName);
            }
        }

        /// <summary>
        /// Builds the display name for the current choice. Entity returns the given name, which
        /// must not be blank. Coordinate shows the current-position label for a device location;
        /// otherwise it shows "locating" while the resolver task runs, or the selected-location
        /// label. None gives an empty string.
        /// </summary>
        private string? GetLocationNameFromChoice(string? entityName = null)
        {
            if (this.LocationChoice == LocationChoice.Entity)
            {
                CommunityToolkit.Diagnostics.Guard.IsNotNullOrWhiteSpace(entityName);
            }

            // A faulted task also reports IsCompleted, so any finished or absent resolver yields
            // the selected-location label, and only a still-running one yields "locating".
            var refreshingText = this.incidentAreaResolverTask is null || this.incidentAreaResolverTask.IsCanceled ? ResourcesProvider.GetString("STE_LABEL_MAP_SELECTED_LOCATION")
               : this.incidentAreaResolverTask.IsCompleted ? ResourcesProvider.GetString("STE_LABEL_MAP_SELECTED_LOCATION")
               : ResourcesProvider.GetString("STE_LABEL_INCIDENT_LOCATING");

            return this.LocationChoice switch
            {
                LocationChoice.Coordinate => this.Location.IsCurrentDeviceLocation ? ResourcesProvider.GetString("STE_LABEL_CURRENT_POSITION") : refreshingText,
                LocationChoice.Entity => entityName,
                _ => string.Empty,
            };
        }

        private async Task ExecuteChooseIncidentTypeAsync()
        {
            var parameters = new IncidentTypeListParameters();

            var result = await this.NavigationService.NavigateAsyncWithResult(MissionControl.Pages.Pages.IncidentTypeList.Id, parameters);

            // A null result, for example when the user backs out of the list, keeps the previously
            // selected type.
            if (result.Result != null)
            {
                this.SelectedIncidentType = result.Result;
            }
        }

        private void ExecuteChooseNoneCommand()
        {
            // Ending the scope first stops any pending area resolution from replacing the cleared
            // location. Setting the choice to None blanks both per-choice names but leaves
            // LocationName as it was.
            this.executionScopeService.EndScope();
            this.LocationChoice = LocationChoice.None;
            this.Location = new IncidentLocation();
        }

        private async Task ExecuteChooseEntityCommandAsync()
        {
            // These are the entity types the template permits; they become the browser's default
            // types.
            var allowedEntitiesType = this.allowedEntityTypeService.RetrieveFrom(EntityTypeTemplateHelper.MissionControlFilterEntityTypeTemplate).ToHashSet();
            ISet<string> selectedEntitiesType = this.mcPersistentSettings.IncidentTriggerFilterAllowedEntityTypes;

            // A null or empty persisted filter means no narrowing, so every allowed type starts
            // selected.
            if (this.mcPersistentSettings.IncidentTriggerFilterAllowedEntityTypes is null || !this.mcPersistentSettings.IncidentTriggerFilterAllowedEntityTypes.Any())
            {
                selectedEntitiesType = allowedEntitiesType.ToHashSet();
            }

            var pageParameters = new EntityBrowserSelectionParameters
            {
                SelectionMode = Windows.Controls.EntityBrowser.SelectionModeEnum.SingleSelection,
                AllowedSelection = Windows.Controls.EntityBrowser.AllowedSelectionEnum.AllowAll,
                PageTitle = ResourcesProvider.GetString("STE_SELECT_ENTITY"),
                ShowOfflineEntities = this.mcPersistentSettings.IncidentTriggerFilterShowOfflineEntities && this.CanShowOfflineEntities,
                SelectedEntityTypes = selectedEntitiesType,
                DefaultEntityTypes = allowedEntitiesType
            };

            var result = await this.NavigationService.NavigateAsyncWithResult(Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, pageParameters);
            var selectedArea = result.Result;
            // Filter changes the browser returns are persisted even when no entity was picked.
            if (selectedArea?.FilterSelectedEntityType != null)
            {
                this.mcPersistentSettings.IncidentTriggerFilterAllowedEntityTypes = selectedArea.FilterSelectedEntityType;
            }

            var showOfflineEntities = selectedArea?.FilterShowOfflineEntities;
            if (showOfflineEntities.HasValue)
            {
                // HasValue on the lifted value proves selectedArea is not null here.
                this.mcPersistentSettings.IncidentTriggerFilterShowOfflineEntities = selectedArea!.FilterShowOfflineEntities;
            }

            // Single-selection mode, so only the first entity is taken.
            var selectedEntity = selectedArea?.Entities?.FirstOrDefault();

            if (selectedEntity != null)
            {
                // Ends any pending area resolution before the entity replaces the location.
                this.executionScopeService.EndScope();
                this.Location = new IncidentLocation(selectedEntity.Id);
                this.LocationName = selectedEntity.Name;
                // LocationName is set first, while the old choice still applies; setting the
                // choice then runs UpdateLocationNames again, so EntityLocationName receives the
                // new name and CoordinatesLocationName is blanked.
                this.LocationChoice = LocationChoice.Entity;
            }
        }

        private async Task ExecuteChooseCoordinateCommandAsync()
        {
            var mapParameters = new MapParameters
            {
                LocationPickerMode = true
            };

            // Centres the map on the current coordinates, using the stored width and height when a
            // previous pick supplied them.
            if (this.Location.IsGeoCoordinated)
            {
                mapParameters.ViewArea = this.geoBoundsSize == null
                    ? new GeoBounds(new GeoCoordinate(this.Location.Latitude!.Value, this.Location.Longitude!.Value), 500)
                    : new GeoBounds(new GeoCoordinate(this.Location.Latitude!.Value, this.Location.Longitude!.Value), this.geoBoundsSize.Width, this.geoBoundsSize.Height);
            }

            var pageParameters = new MapParametersWithResult
            {
                MapParameters = mapParameters
            };

            var coordinateResult = await this.NavigationService.NavigateAsyncWithResult(Lantedor.Mobile.Interfaces.Pages.Map.Id, pageParameters);

            if (coordinateResult.Result == null)
            {
                return;
            }

            // A result without a coordinate or without a map id is ignored and the current
            // location is kept.
            if (coordinateResult.Result.Coordinate == null || coordinateResult.Result.MapId == Guid.Empty)
            {
                return;
            }

            // The choice is set before the new location and the name is computed last, so
            // GetLocationNameFromChoice sees both the Coordinate choice and the device-location
            // flag of the new pick.
            this.executionScopeService.EndScope();
            this.LocationChoice = LocationChoice.Coordinate;
            this.Location = new IncidentLocation(coordinateResult.Result.MapId, coordinateResult.Result.Coordinate.Latitude, coordinateResult.Result.Coordinate.Longitude)
            {
                IsCurrentDeviceLocation = coordinateResult.Result.IsCurrentDeviceLocation,
            };
            this.geoBoundsSize = coordinateResult.Result.GeoBoundsSize;
            // No entity name is needed because the choice is Coordinate here.
            this.LocationName = this.GetLocationNameFromChoice();
        }

        /// <summary>
        /// Validates the comment, sends the trigger command, and adds the comment in a separate
        /// call when the server lacks the trigger-with-comment feature; then it shows a toast and
        /// goes back. The finally block clears IsBusy on every exit, including an invalid comment
        /// and a null incident.
        /// </summary>
        private async Task ExecuteTriggerCommandAsync()
        {
            this.IsBusy = true;

            try
            {
                var (success, errorMsg) = this.Comment.Validate();
                if (!success)
                {
                    // An invalid comment shows the validation message and sends nothing.
                    await this.pageDialogService.DisplayAlertAsync(title: ResourcesProvider.GetString("STE_MESSAGE_INFO_INVALID_COMMENT"), errorMsg, ResourcesProvider.GetString("STR_OK"));
                    return;
                }

                // The null-forgiving operator relies on the command's can-execute check, which
                // requires IsSelectedIncidentTypeChosen.
                var triggerCommand = new TriggerIncidentCommand(this.SelectedIncidentType!.Id, this.Location, null, this.Comment);

                var incident = await this.incidentApiService.SendCommand(triggerCommand);

                // No incident returned means the page stays open without a success toast.
                if (incident == null)
                {
                    return;
                }

                if (!string.IsNullOrWhiteSpace(this.Comment))
                {
                    // When the feature is available, the comment sent with the trigger command is
                    // enough; otherwise it is attached afterwards with AddCommentCommand on the
                    // new incident's id.
                    if (!await this.availableFeaturesService.IsFeatureAvailableAsync(WapiFeaturesFlags.TriggerWithComment))
                    {
                        var addCommentCommand = new AddCommentCommand(incident.Id, this.Comment);

                        await this.incidentApiService.SendIncidentCommand(addCommentCommand);
                    }
                }

                this.toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_MESSAGE_INCIDENT_CREATED"));

                await this.NavigationService.GoBackAsync(activateFallbackPage: true);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Maps a location to a choice: coordinates give Coordinate whether or not an entity id is
        /// set, an entity id alone gives Entity, and neither gives None.
        /// </summary>
        private LocationChoice GetChoiceFromLocation()
        {
            if (this.Location.EntityId is not null)
            {
                return this.Location.IsGeoCoordinated ? LocationChoice.Coordinate : LocationChoice.Entity;
            }
            else if (this.Location.IsGeoCoordinated)
            {
                return LocationChoice.Coordinate;
            }

            return LocationChoice.None;
        }

        private void OnLocationChoicePropertyChanged()
        {
            this.UpdateLocationNames();
        }

        private void OnLocationNamePropertyChanged()
        {
            this.UpdateLocationNames();
        }

        /// <summary>
        /// With choice Entity and name "Gate", EntityLocationName becomes "Gate" and
        /// CoordinatesLocationName becomes empty; with None, both become empty.
        /// </summary>
        private void UpdateLocationNames()
        {
            this.CoordinatesLocationName = this.LocationChoice == LocationChoice.Coordinate ? this.LocationName : string.Empty;
            this.EntityLocationName = this.LocationChoice == LocationChoice.Entity ? this.LocationName : string.Empty;
        }
    }
}
