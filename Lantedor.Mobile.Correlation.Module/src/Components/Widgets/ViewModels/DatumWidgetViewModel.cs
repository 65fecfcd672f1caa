/*
 * Widget view model for a datum map object. SetManagedItem takes the DatumMapObject and assigns
 * Datum. Assigning Datum starts a background refresh that asks IDatumFormattingService for the
 * title, description, fields and icon, publishes them as Header, Description and Icon, and builds
 * a DatumViewerViewModel from them. When the map object is event based, SupportDetails is true and
 * ExecuteAction opens the datum details page with that viewer model. Errors in the background
 * refresh and in navigation are only logged.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Controls.ViewModels;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Correlation.Pages;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using FieldValue = Lantedor.Mobile.Interfaces.Data.FieldValue;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Correlation.Components.Widgets.ViewModels
{
    /// <summary>
    /// Datum widget view model used for both datum and events
    /// </summary>
    public sealed class DatumWidgetViewModel : WidgetViewModel
    {
        private readonly DryIoc.IContainer _container;
        private readonly IDatumFormattingService _datumFormattingService;
        private readonly INavigationService _navigationService;
        private readonly IToastMessageService _toastService;

        /// <summary>
        /// Assign this through the Datum property rather than directly, because only the property
        /// setter starts the refresh.
        /// </summary>
        private IDatum _datum = default!;

        private DatumMapObject _mapObject = default!;
        private string _description = default!;
        private ImageSource _icon = default!;
        private DatumViewerViewModel _datumViewModel = default!;
        /// <summary>
        /// The default! initializer on a bool is simply false.
        /// </summary>
        private bool _supportDetails = default!;

        ///<inheritdoc/>
        public override bool CanExecuteAction => false;

        /// <summary>
        /// datum associated with widget
        /// </summary>
        public IDatum Datum
        {
            get
            {
                return _datum;
            }
            set
            {
                // OnDatumChanged is passed as the change callback, so assigning a datum is what
                // eventually fills Header, Description, Icon and DatumViewModel.
                SetProperty(ref _datum, value, OnDatumChanged);
            }
        }

        /// <summary>
        /// Datum view model
        /// </summary>
        public DatumViewerViewModel DatumViewModel
        {
            get
            {
                return _datumViewModel;
            }
            set
            {
                // The callback passed here, OnDatumViewModelChanged, has an empty body, so nothing
                // runs beyond the property change itself.
                SetProperty(ref _datumViewModel, value, OnDatumViewModelChanged);
            }
        }

        /// <summary>
        /// datum Description
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value);
            }
        }

        /// <summary>
        /// Datum Icon
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                SetProperty(ref _icon, value);
            }
        }

        /// <summary>
        /// IsEventBased
        /// </summary>
        public bool SupportDetails
        {
            get
            {
                return _supportDetails;
            }
            set
            {
                SetProperty(ref _supportDetails, value);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DatumWidgetViewModel(DryIoc.IContainer container, IWorkspaceSecurityCenterClient scClient, IDatumFormattingService datumFormattingService, INavigationService navigationService, IToastMessageService toastService,
            IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger<DatumWidgetViewModel> logger, ICommandBuilder commandBuilder)
            : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _container = container;
            _datumFormattingService = datumFormattingService;
            _navigationService = navigationService;
            _toastService = toastService;
        }

        ///<inheritdoc/>
        public override bool ExecuteAction()
        {
            // The result reports whether a details launch was started, not whether navigation
            // succeeded.
            var result = false;

            if (SupportDetails)
            {
                // The launch is not awaited, so ExecuteAction returns true at once and any
                // navigation failure is only logged.
                LaunchDatumDetailsAsync().OnException(exception =>
                    Logger.LogError(exception, "An exception has occurred while launching datum details page")).FireAndForget();

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Called when [managed entity set].
        /// </summary>
        public override Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            // A non-null item of another type makes this cast throw. A null item passes the cast,
            // leaving Datum null and SupportDetails false.
            _mapObject = (DatumMapObject)managedItem;

            Datum = _mapObject?.Datum!;

            // Only event-based map objects enable the details page, and ExecuteAction checks this
            // flag.
            SupportDetails = _mapObject?.IsEventBased ?? false;
            return base.SetManagedItem(managedItem, entitiesPrivileges);
        }

        private async Task LaunchDatumDetailsAsync()
        {
            // DatumViewModel is only set once a refresh completes. An action taken before that
            // does nothing here, although ExecuteAction has already returned true.
            if (_datumViewModel != null)
            {
                var mainModel = DatumViewModel;

                if (mainModel != null)
                {
                    // The details page gets the viewer model as its main model, no sub-models, and
                    // this widget's current Header as its title.
                    var pageParameters = new DatumDetailsParameters
                    {
                        MainModel = mainModel,
                        SubModels = null,
                        Title = Header
                    };

                    await _navigationService.NavigateAsync(Pages.Pages.DatumDetails.Id, pageParameters, true);
                }
            }
        }

        private void OnDatumChanged()
        {
            // A setter callback cannot await, so the refresh runs fire-and-forget and its
            // exceptions go to the logger.
            RefreshAsync().OnException(exception =>
                Logger.LogError(exception, "Error when refreshing datum")).FireAndForget();
        }

        private void OnDatumViewModelChanged()
        {
        }

        private async Task RefreshAsync()
        {
            if (_datum != null)
            {
                // The formatting service returns a title field, a description field and a field
                // list, and any of them may be null.
                var (titleField, descriptionField, fields) = await _datumFormattingService.GetViewForDatumAsync(_datum);

                // A field's Value is used only when it is a string; any other value type, or a
                // missing field, gives null.
                var header = titleField?.Value as string;
                var description = descriptionField?.Value as string;
                var values = new List<FieldValue>();

                // A null field list still yields an empty values list, so the viewer is always
                // given a list.
                if (fields != null)
                {
                    foreach (var field in fields)
                    {
                        values.Add(field);
                    }
                }

                var datumIcon = _datumFormattingService.GetIcon(_datum);
                // An icon is used only when it is a DatumImageWrapper; otherwise Icon becomes
                // null.
                var icon = (datumIcon?.Icon as DatumImageWrapper)?.ImageSource;

                Header = header;
                Description = description;
                Icon = icon;

                // A new viewer model is resolved on each refresh. Its own title and description
                // are turned off, while the same texts are published on this view model's Header
                // and Description.
                var viewModel = InstanceResolver.Resolve<DatumViewerViewModel>();
                viewModel.Initialize(_datum!, header!, description, icon!, values!);
                viewModel.ShowTitle = false;
                viewModel.ShowDescription = false;
                // The viewer model is published only after initialization, so readers of
                // DatumViewModel never see a half-built model.
                DatumViewModel = viewModel;
            }
        }
    }
}
