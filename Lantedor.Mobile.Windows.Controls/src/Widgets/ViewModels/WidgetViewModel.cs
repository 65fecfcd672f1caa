using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Widgets.ViewModels
{
    /// <summary>
    /// Basic WidgetViewModel implementation, holds the generic properties for a widget
    /// </summary>
    public abstract class WidgetViewModel : ViewModelBase, IWidgetViewModel
    {
        /// <summary>
        /// Page dialog service
        /// </summary>
        protected readonly IPageDialogService PageDialogService;

        private readonly IExternalModuleActionService<DrawerContext> _externalModuleActionService;

        protected readonly ILogger Logger;

        /// <summary>
        /// Resolved lazily by EntityCache. The context's cache is used if there is one, otherwise a
        /// monitor is built from the client. The first result is kept, so setting Context
        /// afterwards does not replace it.
        /// </summary>
        private IEntityCacheTask _entityCache;
        private string _header;
        private bool _isHeaderVisible = true;
        private bool _isHeaderIconVisible;
        private bool _areActionsAvailable;
        private object _managedItem;
        /// <summary>
        /// Subclasses register their commands here so that Destroy can dispose the ones that
        /// implement IDisposable.
        /// </summary>
        protected List<ICommand> _commands;

        /// <summary>
        /// gets the current entity
        /// </summary>
        public IEntity CurrentEntity { get; protected set; }

        /// <summary>
        /// Used by the viewmodel to know if an action can be performed on the widget entity managed
        /// </summary>
        public virtual bool CanExecuteAction { get; } = false;

        /// <summary>
        /// Header of the widget
        /// </summary>
        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        /// <summary>
        /// Whether the header is visible or not
        /// </summary>
        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set => SetProperty(ref _isHeaderVisible, value);
        }

        /// <summary>
        /// Whether the icon is in the header is visible or not
        /// </summary>
        public bool IsHeaderIconVisible
        {
            get => _isHeaderIconVisible;
            set => SetProperty( ref _isHeaderIconVisible, value);
        }

        /// <summary>
        /// Item managed by the widget
        /// </summary>
        public object ManagedItem
        {
            get => _managedItem;
            set => SetProperty(ref _managedItem, value);
        }

        /// <summary>
        /// List of widget attached with "WidgetViewModel"
        /// </summary>
        public ObservableCollection<IWidgetViewModel> WidgetViewModels { get; }

        /// <summary>
        /// Returns whether or not this widget supports custom actions
        /// </summary>
        public virtual bool SupportCustomAction { get; }

        /// <summary>
        /// Widget creation context
        /// </summary>
        public IWidgetViewContext Context { get; set; }

        /// <summary>
        /// Shows the action sheet for this widget
        /// </summary>
        public IAsyncCommand ShowActionsCommand { get; }

        /// <summary>
        /// The task that will enable to receive changes on entity
        /// </summary>
        public IEntityCacheTask EntityCache => this._entityCache ??= this.Context?.EntityCache ?? this.WorkspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000);

        /// <summary>
        /// Actions available on this widget
        /// </summary>
        public ObservableRangeCollection<ExtendedCommand> SecondaryActions { get; } = new ObservableRangeCollection<ExtendedCommand>();

        /// <summary>
        /// Are actions available on this widget
        /// </summary>
        public bool AreActionsAvailable
        {
            get => _areActionsAvailable;
            private set => SetProperty(ref _areActionsAvailable, value);
        }

        /// <summary>
        /// The workspace security center client
        /// </summary>
        protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

        /// <summary>
        /// Returns whether this widget should contain an entity or not
        /// Examples: icon label and drop-down buttons
        /// </summary>
        public virtual bool ShouldContainEntity { get; } = true;

        /// <summary>
        /// Returns the external action entity name
        /// </summary>
        protected virtual string ExternalActionEntityName => CurrentEntity?.Name;

        /// <summary>
        /// Returns the external action entity unique ID
        /// </summary>
        protected virtual Guid? ExternalActionEntityId => CurrentEntity?.Id;

        /// <summary>
        /// Event that is raised when the widget should request the removal if the current widget.
        /// If arg is true, then the widget has updated its content.
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        /// <summary>
        /// Event raised to request a navigation
        /// </summary>
        public event EventHandler<IList<object>> NavigationRequested;

        /// <summary>
        /// Default class constructor
        /// </summary>
        /// <param name="scClient">The workspace security center client</param>
        protected WidgetViewModel(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger logger, ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            WorkspaceSecurityCenterClient = scClient;
            PageDialogService = pageDialogService;
            _externalModuleActionService = externalModuleActionService;
            Logger = logger;
            _commands = new List<ICommand>();

            WidgetViewModels = new ObservableCollection<IWidgetViewModel>();
            // Subscribed before any action is added, so AreActionsAvailable tracks every change to
            // SecondaryActions.
            SecondaryActions.CollectionChanged += OnSecondaryActionsCollectionChanged;

            this.ShowActionsCommand = commandBuilder.Build(ShowActionsAsync);
            // The external action service is optional. Without it, only the subclass's own
            // secondary actions appear.
            if (externalModuleActionService is not null)
            {
                externalModuleActionService.ExternalModuleActionsInitOrAdded += OnExternalModuleActionInitOrAdded;
            }
        }

        /// <summary>
        /// Any action to be exectuted after the widget was created
        /// </summary>
        /// <param name="parent">The ui container created when creating the widget</param>
        public virtual Task PostSecondaryWidgetCreationAction(object parent)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Allows the widget to perform an action with it's entity
        /// </summary>
        /// <returns>Returns false if an error has occurred</returns>
        public virtual bool ExecuteAction() => false;

        /// <summary>
        /// Sets the object this widget will manage
        /// </summary>
        /// <param name="managedItem">The object the widget will manage</param>
        /// <param name="entitiesPrivileges">THe preloaded entities privileges</param>
        public virtual async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            this.ManagedItem = managedItem;

            // Raised even though the header field is not changed here, so bindings re-read Header
            // for the new item.
            base.RaisePropertyChanged(nameof(Header));

            // Widgets without an entity stop here, and CurrentEntity keeps whatever value it held
            // before.
            if (!this.ShouldContainEntity) return;

            // Yields null for items that are neither an entity nor an entity map object, or when
            // the lookup returns nothing.
            this.CurrentEntity = await ExtractEntityAsync<IEntity>(managedItem);

            if (this.CurrentEntity is IEntity entity)
            {
                this.Logger.LogDebug("Now displaying {WidgetEntityName} ({WidgetEntityId})", entity.Name, entity.Id);
            }
            else
            {
                this.Logger.LogWarning("Unable to retrieve the current entity for the managed item of type '{widgetManagedItemType}'", managedItem?.GetType());
            }
        }

        /// <summary>
        /// Extracts an <see cref="IEntity"/> from the specified <paramref name="value"/>.
        /// This can either be an <see cref="IEntity"/> retrieved from cache, or an <see cref="IEntityMapObject"/> from which to extract the entity
        /// </summary>
        /// <typeparam name="T">The expected type</typeparam>
        /// <param name="value">The instance that contains the entity</param>
        protected virtual async Task<T> ExtractEntityAsync<T>(object value) where T : class, IEntity
        {
            // Both branches look the entity up as IEntity and then cast it with "as". An entity
            // not of type T therefore yields null rather than throwing. The lookup may fall back
            // to the server when the entity is not cached.
            return value switch
            {
                IEntity entity => await this.EntityCache.GetEntityAsync<IEntity>(entity.Id) as T,
                IEntityMapObject mapObject => await this.EntityCache.GetEntityAsync<IEntity>(mapObject.EntityId) as T,
                _ => null
            };
        }

        /// <summary>
        /// Raises the CloseRequested event
        /// </summary>
        protected void OnCloseRequested(bool updateRequested)
        {
            // Does nothing when no handler is attached. The argument tells listeners whether the
            // widget updated its content.
            this.CloseRequested?.Invoke(this, updateRequested);
        }

        /// <summary>
        /// Raises the <see cref="NavigationRequested" /> event
        /// </summary>
        protected void OnNavigationRequested(IList<object> items)
        {
            // Does nothing when no handler is attached.
            this.NavigationRequested?.Invoke(this, items);
        }

        private void OnExternalModuleActionInitOrAdded(object sender, IEnumerable<IExternalModuleAction<DrawerContext>> externalModuleActions)
        {
            // Actions are dropped, not stored, when custom actions are unsupported. Turning
            // support on later does not bring back the ones already announced.
            if (!SupportCustomAction) return;
            // Enabled and visible are checked once, when the event fires. An action that changes
            // state afterwards is neither added nor removed.
            var actions = externalModuleActions.Where(externalAction => externalAction.IsEnable && externalAction.IsVisible);
            foreach (var action in actions)
            {
                // A new command is added each time the event fires, with no check for actions
                // already present.
                SecondaryActions.Add(new ExtendedCommand(action.DisplayText, () =>
                {
                    // The entity id and name are read when the command runs, not when it is added.
                    // The command therefore targets the entity current at that moment. With no id,
                    // Guid.Empty is sent.
                    action.Command.Execute(
                        new DrawerContext
                        {
                            EntityId = ExternalActionEntityId ?? Guid.Empty,
                            EntityName = ExternalActionEntityName
                        });
                }));
            }
        }

        /// <summary>
        /// No destructive button is passed. Cancel and the secondary actions are the only choices
        /// offered.
        /// </summary>
        private Task ShowActionsAsync() => this.PageDialogService.DisplayActionSheetAsync(ResourcesProvider.GetString("STE_LABEL_ACTIONS"), ResourcesProvider.GetString("STR_CANCEL"), null, SecondaryActions);

        private void OnSecondaryActionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only commands whose CanExecute is true count. The value is recomputed only when the
            // collection changes, so a change in CanExecute alone does not update it.
            AreActionsAvailable = SecondaryActions.Count(a => a.CanExecute(null)) > 0;
        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// Disposes the commands and unsubscribes from the action events
        /// </summary>
        protected override void Destroy(bool destroying)
        {
            try
            {
                // Commands are disposed only on a real destroy. The event handlers below are
                // detached in both cases.
                if (destroying && (_commands.Count > 0))
                {
                    _commands.ForEach(c => (c as IDisposable)?.Dispose());
                }

                // Detaching both handlers stops the external service and the collection from
                // calling into this instance once it is destroyed.
                SecondaryActions.CollectionChanged -= OnSecondaryActionsCollectionChanged;
                if (_externalModuleActionService is not null) _externalModuleActionService.ExternalModuleActionsInitOrAdded -= OnExternalModuleActionInitOrAdded;
            }
            finally
            {
                // In the finally block, so base cleanup runs even if disposing a command throws.
                base.Destroy(destroying);
            }
        }

        #endregion
    }
}
