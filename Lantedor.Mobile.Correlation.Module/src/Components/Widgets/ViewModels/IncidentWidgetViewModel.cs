/*
 * Widget view model for an incident map object. SetManagedItem takes the IncidentMapObject and
 * assigns Incident. The change callback for Incident copies the incident's Title into both Title
 * and Header and its Note into Description. Unlike the datum widget, this refresh runs
 * synchronously and awaits no service. The widget offers no action: CanExecuteAction is false and
 * ExecuteAction returns false.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Correlation.Common;

namespace Lantedor.Mobile.Correlation.Components.Widgets.ViewModels
{
    /// <summary>
    /// ViewModel for the incident widget
    /// </summary>
    public sealed class IncidentWidgetViewModel : WidgetViewModel
    {
        /// <summary>
        /// Assign this through the Incident property, since only the property setter runs the
        /// refresh.
        /// </summary>
        private IIncident _incident = default!;

        private IncidentMapObject _mapObject = default!;
        private string _description = default!;
        private ImageSource _icon = default!;
        private string _title = default!;

        ///<inheritdoc/>
        public override bool CanExecuteAction => false;

        /// <summary>
        /// Incident description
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
        /// Incident Icon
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
        /// Incident associated with widget
        /// </summary>
        public IIncident Incident
        {
            get
            {
                return _incident;
            }
            set
            {
                // The OnIncidentChanged callback fills Title, Header and Description from the
                // incident.
                SetProperty(ref _incident, value, OnIncidentChanged);
            }
        }

        /// <summary>
        /// Title of the drawer
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IncidentWidgetViewModel(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService,
            ILogger<IncidentWidgetViewModel> logger, ICommandBuilder commandBuilder)
            : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
        }

        ///<inheritdoc/>
        public override bool ExecuteAction()
        {
            // The call does nothing and reports that no action was taken.
            return false;
        }

        /// <summary>
        /// Called when [managed item is set].
        /// </summary>
        /// <param name="managedItem">The managed item.</param>
        public override Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            // A non-null item of another type makes this cast throw. A null item passes, leaving
            // Incident null, so Refresh changes nothing.
            _mapObject = (IncidentMapObject)managedItem;

            Incident = _mapObject?.Incident!;
            return base.SetManagedItem(managedItem, entitiesPrivileges);
        }

        private void OnIncidentChanged()
        {
            Refresh();
        }

        private void Refresh()
        {
            // With no incident, the earlier Title, Header and Description remain as they were.
            if (_incident != null)
            {
                // In the chained assignment, Title is set first, and Header then receives the same
                // incident title.
                Header = Title = _incident.Title;
                Description = _incident.Note;
            }
        }
    }
}
