/*
 * Builds the drawer's widget view models for the items passed to SetEntities. BuildMainWidget
 * resolves those items, checks privileges and identity claims, asks the workspace's IWidgetBuilder
 * components for one widget per item, and replaces WidgetViewModels on the main thread.
 * BuildSecondaryWidgets then builds more widgets from GetSecondaryEntitiesAsync and nests them
 * inside the first main widget's own WidgetViewModels, so it depends on a main widget already
 * being present. Subclasses supply entities, privilege requests, claim checks and empty-state
 * content through virtual hooks whose defaults return null or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Widgets
{
    public abstract class DrawerContextBase : Bindable, IDrawerContext
    {
        /// <summary>
        /// Source of the IWidgetBuilder components that BuildWidget tries in turn.
        /// </summary>
        protected readonly IWorkspace Workspace;
        /// <summary>
        /// Used to open privilege transactions, to read identity claims, and is handed to every
        /// message widget.
        /// </summary>
        protected readonly IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient;

        private readonly IResourcesProviderService _resourcesProviderService;
        private readonly IThreadService            _threadService;

        /// <summary>
        /// Cache and page context are copied from the constructing context and passed into every
        /// WidgetViewContext that BuildWidget creates.
        /// </summary>
        protected readonly IEntityCacheTask EntityCache;
        protected readonly Guid?            PageContext;

        /// <summary>
        /// UI-bound collection whose first entry is the main widget; BuildSecondaryWidgets nests
        /// its results under that entry.
        /// </summary>
        private ObservableCollection<IWidgetViewModel> _widgetViewModels;

        public virtual bool                   StayOpenOnBack => false;
        /// <summary>
        /// Only set by SetEntities; until then it is null and GetMainEntitiesAsync returns null.
        /// </summary>
        public          IList<object>         Entities       { get; private set; }
        public          ObservableCollection<IWidgetViewModel> WidgetViewModels
        {
            get => _widgetViewModels;
            private set => SetProperty(ref _widgetViewModels, value);
        }

        public IWidgetViewModel SpecificWidgetViewModel { get; set; }

        /// <summary>
        /// Only the entity cache and page context are kept from the context; the widget collection
        /// starts empty so Reset and AddWidgetAsync never see null.
        /// </summary>
        protected DrawerContextBase(IWorkspace                  workspace,
                                    IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                    IWidgetViewContext          context,
                                    IResourcesProviderService   resourcesProviderService,
                                    IThreadService              threadService)
        {
            Workspace                   = workspace;
            WorkspaceSecurityCenterClient = workspaceSecurityCenterClient;
            EntityCache                 = context.EntityCache;
            PageContext                 = context.PageContext;
            _resourcesProviderService   = resourcesProviderService;
            _threadService              = threadService;
            WidgetViewModels            = new ObservableCollection<IWidgetViewModel>();
        }

        /// <summary>
        /// Returns true when anything was added (empty-state widget, privilege error widget or at
        /// least one built widget) and false when nothing was.
        /// </summary>
        public async Task<bool> BuildMainWidget(bool canNavigateBack)
        {
            var hasContent             = false;
            var viewModels             = new List<IWidgetViewModel>();
            var items                  = await GetMainEntitiesAsync(Entities);

            // With no items, the subclass's empty-state widget is shown if it supplies one; the
            // default null makes this return false.
            if (items == null || !items.Any())
            {
                var noEntitiesViewModel = GetNoMainEntitiesContent(canNavigateBack);
                if (noEntitiesViewModel != null)
                {
                    await AddWidgetAsync(noEntitiesViewModel);
                    return true;
                }

                return false;
            }

            var privilegeData    = GetMainEntitiesPrivileges(items);
            var processedPrivileges = await GetEntitiesPrivileges(privilegeData);

            var claimsAvailability = VerifyClaimsAvailability(items, WorkspaceSecurityCenterClient.IdentityClaims);

            // The error is shown when processed privileges are null (which includes the default
            // GetMainEntitiesPrivileges returning null), when every entry requested privileges but
            // got none, or when the claim check fails. Example: two entries each requesting one
            // privilege, one granted, is not all-denied, so widgets are built.
            if (processedPrivileges == null ||
                (!processedPrivileges.RequireNoPrivileges && processedPrivileges.PrivilegeData.All(i => i.RequestedPrivileges.Any() && !i.GrantedPrivileges.Any())) ||
                !claimsAvailability)
            {
                var noPrivilegesViewModel = CreateMessageWidget("STR_ERROR", "STR_INSUFFICIENT_PRIVILEGES", canNavigateBack);
                // The error widget is given the first item and the privilege result to manage.
                await noPrivilegesViewModel.SetManagedItem(items.FirstOrDefault(), processedPrivileges);

                await AddWidgetAsync(noPrivilegesViewModel);
                return true;
            }

            foreach (var item in items)
            {
                if (item == null)
                {
                    continue;
                }

                // Skips items already managed by an earlier widget in this pass.
                if (viewModels.FirstOrDefault(w => w.ManagedItem == item) != null)
                {
                    continue; // Only one widget per item
                }

                // An empty type list means no type is excluded and the context is not marked as a
                // subwidget; a null result (for example an item merged into a multi-item widget)
                // adds nothing.
                var widget = await BuildWidget(item, processedPrivileges, new List<Type>(), viewModels.AsReadOnly());
                if (widget != null)
                {
                    viewModels.Add(widget);
                }
            }

            hasContent = viewModels.Any();
            if (hasContent)
            {
                // Only the first widget shows the header icon, and only when back navigation is
                // not possible.
                viewModels.First().IsHeaderIconVisible = !canNavigateBack;
                // Clearing and refilling in one main-thread call swaps the old widgets for the new
                // ones on the UI thread.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    Reset();
                    foreach (var widget in viewModels)
                    {
                        WidgetViewModels.Add(widget);
                    }
                });
            }

            return hasContent;
        }

        /// <summary>
        /// Unlike the main build, missing privilege data does not stop this; it returns early only
        /// on no secondary entities or when privileges are required and all denied.
        /// </summary>
        public async Task BuildSecondaryWidgets()
        {
            var hasContent = false;
            var viewModels = new List<IWidgetViewModel>();

            var secondaryEntities = await GetSecondaryEntitiesAsync(Entities);
            if (secondaryEntities == null)
            {
                return;
            }

            var privilegeData    = GetSecondaryEntitiesPrivileges(secondaryEntities);
            // Null privilege data skips the security transaction and passes null privileges to
            // each builder.
            var processedPrivileges = privilegeData != null ? await GetEntitiesPrivileges(privilegeData) : null;

            if (processedPrivileges is { RequireNoPrivileges: false } &&
                processedPrivileges.PrivilegeData.All(i => i.RequestedPrivileges.Any() && !i.GrantedPrivileges.Any()))
            {
                return;
            }

            // No null check here; BuildWidget returns null for a null item.
            foreach (var item in secondaryEntities)
            {
                if (viewModels.FirstOrDefault(w => w.ManagedItem == item) != null)
                {
                    continue; // Only one widget per item
                }

                // Types of the current top-level widgets are excluded so no secondary widget
                // duplicates one, and a non-empty list marks the context as a subwidget.
                var widgetAlreadyAdded = new List<Type>();
                foreach (var widgetViewModel in WidgetViewModels)
                {
                    var objectType = widgetViewModel.GetType();
                    widgetAlreadyAdded.Add(objectType);
                }

                var widget = await BuildWidget(item, processedPrivileges, widgetAlreadyAdded, viewModels.AsReadOnly());
                if (widget != null)
                {
                    viewModels.Add(widget);
                    // The hook receives the main widget's managed item, or null when there is no
                    // main widget.
                    await widget.PostSecondaryWidgetCreationAction(WidgetViewModels?.FirstOrDefault()?.ManagedItem);
                }
            }

            hasContent = viewModels.Any();
            if (hasContent)
            {
                // Replaces the main widget's nested widgets; if there is no main widget, the built
                // widgets are discarded.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    var mainWidgetViewModel = WidgetViewModels.FirstOrDefault();
                    if (mainWidgetViewModel != null)
                    {
                        mainWidgetViewModel.WidgetViewModels.Clear();
                        foreach (var widget in viewModels)
                        {
                            widget.IsHeaderIconVisible = true;
                            mainWidgetViewModel.WidgetViewModels.Add(widget);
                        }
                    }
                });
            }
        }

        public void Reset()
        {
            ClearWidgets();
        }

        public void SetEntities(IList<object> items)
        {
            // Copies the list so later changes to the caller's list do not alter Entities; a null
            // argument throws from the List constructor.
            Entities                 = new List<object>(items);
        }

        /// <summary>
        /// The default initialization does no work and reports success.
        /// </summary>
        public virtual Task<bool> InitializeAsync(IWorkspace workspace, IWidgetViewContext context, IEntityCacheTask entityCache)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Queues one HasPrivilegesAsync check per requested privilege per entity into a single
        /// transaction, runs them, and records each granted privilege in that entry's
        /// GrantedPrivileges, mutating the input in place. Entries with no requests or a null
        /// entity are skipped.
        /// </summary>
        protected async Task<IEntitiesPrivileges> GetEntitiesPrivileges(IEntitiesPrivileges entitiesPrivileges)
        {
            if (entitiesPrivileges == null)
                return null;

            using (var transaction = WorkspaceSecurityCenterClient.CreateTransaction())
            {
                foreach (var privilegeData in entitiesPrivileges.PrivilegeData)
                {
                    if (privilegeData.RequestedPrivileges == null || !privilegeData.RequestedPrivileges.Any())
                        continue;

                    foreach (var privilege in privilegeData.RequestedPrivileges)
                    {
                        var entity = privilegeData.Entity;
                        if (entity != null)
                        {
                            // One Guid per call, so each privilege is granted or denied on its
                            // own.
                            var queuedTask = entity.HasPrivilegesAsync(new List<Guid> { privilege });
                            await transaction.QueueAsync(queuedTask, (bool granted) =>
                            {
                                if (granted)
                                {
                                    privilegeData.GrantedPrivileges.Add(privilege);
                                }

                                return Task.CompletedTask;
                            });
                        }

                    }
                }

                // The queued checks are executed here, while the transaction is still open inside
                // the using block.
                await transaction.ExecuteAsync();
            }

            // Objects that need no privileges are returned even with no entries; otherwise an
            // empty entry list yields null.
            if (entitiesPrivileges.RequireNoPrivileges)
                return entitiesPrivileges;

            return entitiesPrivileges.PrivilegeData.Any() ? entitiesPrivileges : null;
        }

        /// <summary>
        /// Resolves each item to a cached entity: IEntity by its Id, IEntityMapObject by its
        /// EntityId; other types are dropped. Cache misses for map objects are left out, but for
        /// IEntity a null result is kept and later skipped by the main loop. Example: [entity, map
        /// object with no cached entity, string] gives [cached entity].
        /// </summary>
        public virtual async Task<IList<object>> GetMainEntitiesAsync(IList<object> entities)
        {
            if (entities == null || !entities.Any())
                return null;

            var result = new List<object>();
            foreach (var item in entities)
            {
                if (item is IEntity entity)
                {
                    var prefetched = await EntityCache.GetEntityAsync<IEntity>(entity.Id, true);
                    result.Add(prefetched);
                }
                else if (item is IEntityMapObject mapObject)
                {
                    var prefetched = await EntityCache.GetEntityAsync<IEntity>(mapObject.EntityId, true);
                    if (prefetched != null)
                    {
                        result.Add(prefetched);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Default requests no privileges; BuildMainWidget then treats the null result as
        /// insufficient privileges.
        /// </summary>
        public virtual IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            return null;
        }

        /// <summary>
        /// Default has no secondary entities, so BuildSecondaryWidgets returns at once.
        /// </summary>
        public virtual Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items)
        {
            return Task.FromResult<IList<object>>(null);
        }

        public virtual IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities)
        {
            return null;
        }

        /// <summary>
        /// Default check passes whenever there is at least one item, ignoring the claims.
        /// </summary>
        protected virtual bool VerifyClaimsAvailability(IList<object> items, TokenIdentityClaims claims)
        {
            return items.Count > 0;
        }

        /// <summary>
        /// Tries builders in the order the workspace returns them; the first builder that supports
        /// the item and yields a view model type not already loaded wins. Returns null when no
        /// builder fits or the item was merged into an existing multi-item widget.
        /// </summary>
        private async Task<IWidgetViewModel> BuildWidget(
            object item,
            IEntitiesPrivileges privilegeData,
            List<Type> widgetTypesAlreadyLoaded,
            IReadOnlyList<IWidgetViewModel> referenceList)
        {
            IWidgetViewModel newWidget = null;

            if (item != null)
            {
                var context     = new WidgetViewContext(item, EntityCache, PageContext) { IsSubwidget = widgetTypesAlreadyLoaded.Any() };
                var builders    = Workspace.Components.Get<IWidgetBuilder>();
                foreach (var builder in builders)
                {
                    if (await builder.IsSupported(context) == false) continue;

                    // Handle multiple items differently - multiple items should be combined under the same widget.
                    if (builder is IMultipleItemsWidgetBuilder multipleBuilder)
                    {
                        // A multi-item builder reuses an existing multi-item widget whose managed
                        // item type it handles, adding this item to it instead of creating a new
                        // widget.
                        var existingWidget = referenceList.FirstOrDefault(w =>
                            w is IMultipleItemsWidgetViewModel                         &&
                            w.ManagedItem                                              != null &&
                            multipleBuilder.ManagedMultipleItemsTypes.Contains(w.ManagedItem.GetType()));

                        if (existingWidget != null)
                        {
                            if (existingWidget is IMultipleItemsWidgetViewModel multipleWidget)
                            {
                                await multipleWidget.AddManagedItem(item, privilegeData);
                            }

                            break;
                        }
                    }

                    // The view model is created before the type check, so a builder whose type is
                    // excluded still constructs one before the next builder is tried.
                    var viewModel = builder.CreateViewModel(context);
                    if (widgetTypesAlreadyLoaded.Contains(viewModel.GetType()))
                    {
                        continue;
                    }

                    newWidget = viewModel;
                    // The context was built from this item, so its first managed item is the one
                    // being displayed.
                    await viewModel.SetManagedItem(context.ManagedItems.FirstOrDefault(), privilegeData);
                    break;
                }
            }

            return newWidget;
        }

        /// <summary>
        /// Dependencies come from InstanceResolver; a null resource key yields empty text instead
        /// of a lookup.
        /// </summary>
        protected MessageWidgetViewModel CreateMessageWidget(string titleResourceKey, string messageResourceKey, bool canNavigateBack)
        {
            return new MessageWidgetViewModel(
                WorkspaceSecurityCenterClient, 
                InstanceResolver.Resolve<IPageDialogService>(), 
                InstanceResolver.Resolve<ILogger<MessageWidgetViewModel>>(), 
                InstanceResolver.Resolve<ICommandBuilder>())
            {
                Title               = titleResourceKey == null ? string.Empty : _resourcesProviderService.GetString(titleResourceKey),
                Message             = messageResourceKey == null ? string.Empty : _resourcesProviderService.GetString(messageResourceKey),
                IsHeaderIconVisible = !canNavigateBack
            };
        }

        private Task AddWidgetAsync(IWidgetViewModel widgetViewModel)
        {
            // Adds through the thread service so the bound collection changes on the main thread.
            return _threadService.InvokeOnMainThreadAsync(() => WidgetViewModels.Add(widgetViewModel));
        }

        /// <summary>
        /// Default supplies no empty-state widget.
        /// </summary>
        protected virtual IWidgetViewModel GetNoMainEntitiesContent(bool canNavigateBack)
        {
            return null;
        }

        private void ClearWidgets()
        {
            if (WidgetViewModels != null)
            {
                WidgetViewModels.Clear();
            }
        }
    }
}
