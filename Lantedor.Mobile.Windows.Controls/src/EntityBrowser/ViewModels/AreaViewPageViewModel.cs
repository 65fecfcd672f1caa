/*
 * Sets up an entity browser and a drawer for the area view page, and keeps the browser's filter
 * choices saved. When the EntityBrowser property is assigned, OnEntityBrowserChanged loads the
 * saved offline flag and type filter, the allowed default types, the multi-selectable types and a
 * result limit into it, then subscribes to its events. Entities the browser requests are passed to
 * the drawer, and closing the drawer refreshes and unselects them in the browser. The offline flag
 * and type filter are written back when the type selection changes and when the page is left.
 * Destroy removes the event handlers.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using System.Reactive;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    public class AreaViewPageViewModel : PageViewModelBase
    {
        private readonly IAllowedEntityTypeService _allowedEntityTypeService;
        private readonly IGeneralPersistentSettings _generalPersistentSettings;
        private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;

        /// <summary>
        /// The same key is assigned to both StartFromRootAreaEntityKey and SaveToRootAreaEntityKey,
        /// so the browser starts from the same key it saves to.
        /// </summary>
        public const string LastRootAreaEntityKey = "AreaView";

        #region Fields

        private IDrawerViewModel _drawerViewModel;

        private EntityBrowserCtlViewModel _entityBrowser;

        /// <summary>
        /// Gets the command executed to start multiselection mode.
        /// </summary>
        public IActionCommand StartMultiselectionCommand { get; }

        /// <summary>
        /// Gets the command executed to cancel the select all.
        /// </summary>
        public IActionCommand CancelSelectAllCommand { get; }

        public IDrawerViewModel DrawerViewModel
        {
            get => _drawerViewModel;
            set => SetProperty(ref _drawerViewModel, value, OnDrawerViewModelChanged);
        }

        #endregion Fields

        #region Properties

        protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

        /// <summary>
        /// Entity types passed to the browser as MultiSelectableEntityTypes; the constructor adds
        /// "IntrusionAreas" when its feature flag is on, before any browser is assigned.
        /// </summary>
        private readonly ISet<string> _multiselectableEntityTypes = new HashSet<string>
        {
            "Areas",
            "Cameras",
            "Sequences",
            "TileLayouts",
            "Doors",
            "LprUnits",
            "Patrollers",
        };

        /// <summary>
        /// When a subclass overrides this to return false, UpdatePersistentSettings writes nothing,
        /// so leaving the page or changing the filter leaves the stored settings untouched.
        /// </summary>
        protected virtual bool SaveSettingsOnExit
        {
            get;
        } = true;

        /// <summary>
        /// When false, a newly assigned browser is marked busy and subscribed to, but none of the
        /// saved settings or limits are applied to it.
        /// </summary>
        protected virtual bool SetupEntityBrowser
        {
            get;
        } = true;

        /// <summary>
        /// Gets the view model for the entity browser control.
        /// </summary>
        public EntityBrowserCtlViewModel EntityBrowser
        {
            get => _entityBrowser;
            set => SetProperty(ref _entityBrowser, value, OnEntityBrowserChanged);
        }

        #endregion Properties

        #region Constructors

        protected AreaViewPageViewModel(
            INavigationService navigationService,
            IWorkspaceSecurityCenterClient scClient,
            IAllowedEntityTypeService allowedEntityTypeService,
            IGeneralPersistentSettings generalPersistentSettings,
            IRoleAdvancedSettingsService roleAdvancedSettingsService,
            ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            WorkspaceSecurityCenterClient = scClient;
            _allowedEntityTypeService = allowedEntityTypeService;
            _generalPersistentSettings = generalPersistentSettings;
            _roleAdvancedSettingsService = roleAdvancedSettingsService;

            StartMultiselectionCommand = commandBuilder.Build(OnStartMultiselectionCommandExecute);
            CancelSelectAllCommand = commandBuilder.Build(OnCancelSelectAllCommandExecute);

            // The flag is checked once per instance, so turning it on takes effect only for view
            // models built afterwards.
            IFeatureFlagService featureFlagService = InstanceResolver.Resolve<IFeatureFlagService>();
            if (featureFlagService.IsFlagEnabled(FeatureFlags.IntrusionAreaFavorites))
            {
                _multiselectableEntityTypes.Add("IntrusionAreas");
            }
        }

        #endregion Constructors

        #region Methods

        protected virtual void SubscribeToEntityCtl()
        {
            if (EntityBrowser != null)
            {
                EntityBrowser.DrawerRequested += OnDrawerRequested;
                EntityBrowser.SelectedEntityTypesChanged += OnEntityBrowserSelectedEntityTypesChanged;
            }
        }

        protected virtual void UnsubscribeToEntityCtl()
        {
            if (EntityBrowser != null)
            {
                EntityBrowser.DrawerRequested -= OnDrawerRequested;
                EntityBrowser.SelectedEntityTypesChanged -= OnEntityBrowserSelectedEntityTypesChanged;
            }
        }

        private void SubscribeToDrawer()
        {
            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden += OnDrawerHidden;
            }
        }

        private void UnsubscribeFromDrawer()
        {
            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden -= OnDrawerHidden;
            }
        }

        public override Task OnNavigatedFrom()
        {
            // Saves before the base handling runs, so the browser's current state is stored on
            // every navigation away.
            UpdatePersistentSettings();
            return base.OnNavigatedFrom();
        }

        public override bool OnAndroidBackButtonPressed()
        {
            // The drawer gets the first chance to handle the back press; the browser is asked only
            // when there is no drawer or the drawer returns false.
            if(DrawerViewModel?.OnAndroidBackButtonPressed() == true)
            {
                return true;
            }

            return EntityBrowser.OnAndroidBackButtonPressed();
        }

        private void UpdatePersistentSettings()
        {
            if (EntityBrowser != null)
            {
                // Both the offline flag and the type filter are written together, including when
                // only the type selection has changed.
                if (SaveSettingsOnExit)
                {
                    _generalPersistentSettings.AreaViewShowOfflineEntities = EntityBrowser.ShowOfflineEntities;
                    _generalPersistentSettings.AreaViewEntityTypesFilter = EntityBrowser.SelectedEntityTypes;
                }
            }
        }

        private void OnEntityBrowserChanged()
        {
            if (EntityBrowser != null)
            {
                // Runs for every new browser, whether or not SetupEntityBrowser is true.
                EntityBrowser.IsBusy = true;

                if (SetupEntityBrowser)
                {
                    // A browser that cannot show the offline setting always gets false, whatever
                    // value was saved.
                    if (EntityBrowser.CanShowOfflineSetting)
                    {
                        EntityBrowser.ShowOfflineEntities = _generalPersistentSettings.AreaViewShowOfflineEntities;
                    }
                    else
                    {
                        EntityBrowser.ShowOfflineEntities = false;
                    }

                    ISet<string> types = _generalPersistentSettings.AreaViewEntityTypesFilter;
                    // Default types come from the allowed-type service applied to the area view
                    // template, while the selection comes from the saved filter.
                    EntityBrowser.DefaultEntityTypes = _allowedEntityTypeService.RetrieveFrom(EntityTypeTemplateHelper.AreaViewEntityTypeTemplate).ToHashSet();
                    EntityBrowser.SelectedEntityTypes = types;
                    EntityBrowser.StartFromRootAreaEntityKey = LastRootAreaEntityKey;
                    EntityBrowser.SaveToRootAreaEntityKey = LastRootAreaEntityKey;
                    EntityBrowser.MultiSelectableEntityTypes = _multiselectableEntityTypes;
                    EntityBrowser.CanPlaySelection = true;
                    EntityBrowser.CanFavorite = true;

                    // A role-level value overrides the limit, for example a role value of 200 sets
                    // MaxSearchResultCount to 200; without one the setting definition's default is
                    // used.
                    if( _roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxNumberAreaViewEntities.Name, out int maxNumber))
                    {
                        EntityBrowser.MaxSearchResultCount = maxNumber;
                    }
                    else
                    {
                        EntityBrowser.MaxSearchResultCount = AdvancedSettingDefinitions.MaxNumberAreaViewEntities.DefaultValue;
                    }
                }

                // Subscribing happens after configuration, so the assignments above run before the
                // handlers are attached.
                SubscribeToEntityCtl();

            }
        }

        private void OnEntityBrowserSelectedEntityTypesChanged(object sender, EventArgs e)
        {
            UpdatePersistentSettings();
        }

        private async void OnDrawerRequested(object sender, IList<IEntity> requestedEntities)
        {
            if (EntityBrowser is null)
                return;

            // A null list means the drawer's current request is cleared instead of replaced.
            if (requestedEntities is null)
            {
                DrawerViewModel.ResetRequested();
                return;
            }

            try
            {
                // The entities are copied into a new List<object> because an IList<IEntity> cannot
                // be passed where a list of object is expected.
                await DrawerViewModel.SetRequestedAsync(new List<object>(requestedEntities));
            }
            catch (Exception e)
            {
                // Exceptions are caught here because this is an async void handler, and the raiser
                // has no task through which to observe a failure.
                Application.Current.Trace("An error occurred while setting the entities in the drawer", e);
            }
        }

        private async void OnDrawerHidden(object sender, DrawerHiddenEventArgs args)
        {
            // The entity states are updated from the drawer's items and awaited before
            // unselecting, so the selection is cleared only after the refresh has finished.
            await EntityBrowser.UpdateEntitiesState(args.Items);
            EntityBrowser.UnselectAll();

            OnDrawerHidden();
        }

        private void OnDrawerViewModelChanged()
        {
            SubscribeToDrawer();
        }

        private void OnCancelSelectAllCommandExecute()
        {
            if (EntityBrowser != null)
                EntityBrowser.CancelSelectAllCommand();
        }

        private void OnStartMultiselectionCommandExecute()
        {
            if (EntityBrowser != null)
                EntityBrowser.SelectionMode = SelectionModeEnum.MultiSelection;
        }

        /// <summary>
        /// Runs after the browser has been refreshed and unselected; subclasses override it to add
        /// their own handling.
        /// </summary>
        protected virtual void OnDrawerHidden()
        {
        }

        protected override void Destroy(bool destroying)
        {
            try
            {
                // Handlers are removed only when destroying is true; the finally block makes sure
                // base.Destroy runs even if unsubscribing throws.
                if (destroying)
                {
                    if (DrawerViewModel != null)
                    {
                        UnsubscribeFromDrawer();
                    }

                    UnsubscribeToEntityCtl();
                }
            }
            finally
            {
                base.Destroy(destroying);
            }
        }

        #endregion Methods
    }
}
