/*
 * Backs a slide-up drawer that shows widgets for a selection of entities. SetRequestedAsync drops
 * nulls, and InternalSetRequestedAsync ignores a repeat of the last request. Otherwise it unhooks
 * the old widgets, asks the workspace's widget builders for a drawer context, raises
 * DrawerOpenRequested, waits, builds the main and secondary widgets and hooks their close and
 * navigation events. Navigating between items pushes the last request onto a stack so
 * NavigateBackCommand can replay it. A non-navigating request or a drawer close clears that stack,
 * and the internal Raise methods report drawer state changes back.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;


namespace Lantedor.Mobile.Windows.Controls.Widgets.ViewModels
{
    public sealed class DrawerViewModel : ViewModelBase, IDrawerViewModel
    {
        private readonly IWorkspace _workspace;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ILogger _logger;

        /// <summary>
        /// Created on the first request and reused until Destroy disposes it; every widget view
        /// context and drawer context built here gets this same cache, and each builder's field
        /// masks are merged into it.
        /// </summary>
        private IEntityCacheTask _entityCache;

        private IDrawerContext _drawerContext;
        private bool _shown;
        private Func<Task<bool>> _canCloseDelegate;
        private bool _canNavigateBack;
        private bool _isScrollViewContentSet;
        private double _screenHeight;

        public IDrawerContext DrawerContext
        {
            get => _drawerContext;
            set => SetProperty(ref _drawerContext, value);
        }

        public bool IsShown
        {
            get => _shown;
            set => SetProperty(ref _shown, value);
        }

        public Func<Task<bool>> CanCloseDelegate
        {
            get => _canCloseDelegate;
            set => SetProperty(ref _canCloseDelegate, value);
        }

        public bool CanNavigateBack
        {
            get => _canNavigateBack;
            set => SetProperty(ref _canNavigateBack, value);
        }

        public bool IsScrollViewContentSet
        {
            get => _isScrollViewContentSet;
            set => SetProperty(ref _isScrollViewContentSet, value);
        }

        public double ScreenHeight
        {
            get => _screenHeight;
            set => SetProperty(ref _screenHeight, value);
        }

        /// <summary>
        /// False when there is no drawer context, so a missing context never keeps the drawer open.
        /// </summary>
        public bool ShouldDrawerStayOpenWhenNavigatingBackTo =>
            DrawerContext?.StayOpenOnBack ?? false;

        public event EventHandler DrawerCloseRequested;
        public event EventHandler DrawerOpenRequested;
        public event EventHandler SetScrollViewContentDirectlyRequested;
        public event EventHandler<DrawerHiddenEventArgs> DrawerHidden;

        public IActionCommand NavigateBackCommand { get; }
        public IActionCommand CloseDrawerCommand { get; }

        /// <summary>
        /// Holds the widget models whose events were hooked, so they can still be unhooked after
        /// DrawerContext has been replaced.
        /// </summary>
        private readonly List<IWidgetViewModel> _subscribedWidgets = new();
        /// <summary>
        /// Compared against each new request to skip repeats; it is emptied on close and on direct
        /// content so the same selection can be shown again.
        /// </summary>
        private List<object> _lastRequestedItems = new List<object>();
        /// <summary>
        /// History of earlier requests for back navigation, most recent on top.
        /// </summary>
        private Stack<IList<object>> _previousItems = new();

        public DrawerViewModel(
            IWorkspace workspace,
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            ILogger<DrawerViewModel> logger,
            ICommandBuilder commandBuilder) : base(
            commandBuilder)
        {
            this._workspace = workspace;
            this._workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            this._logger = logger;

            // The command can run only while CanNavigateBack is true, and the builder is told to
            // observe that property.
            NavigateBackCommand = commandBuilder
                .ThatObservesProperty(() => CanNavigateBack)
                .Build(OnNavigateBackCommandExecuted, () => CanNavigateBack);
            CloseDrawerCommand = commandBuilder
                .Build(() =>
                {
                    DrawerCloseRequested?.Invoke(this, EventArgs.Empty);
                });

        }

        public void ResetRequested()
        {
            DrawerCloseRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false without touching the drawer for a null, empty or all-null list; otherwise
        /// nulls are removed, so [a, null, b] becomes [a, b], and the work runs on that copy.
        /// </summary>
        public Task<bool> SetRequestedAsync(IList<object> items, Guid? pageContext = null, bool isNavigating = false)
        {
            if (items == null ||
                items.Count == 0 ||
                items.All(x => x == null))
            {
                return Task.FromResult(false);
            }
            var itemsCopy = items.Where(item => item != null).Cast<object>().ToList();
            if (itemsCopy.Count == 0)
            {
                return Task.FromResult(false);
            }

            return InternalSetRequestedAsync(itemsCopy, pageContext, isNavigating);
        }

        public void Reset()
        {
            ResetScrollViewContent();
            DrawerContext?.Reset();
        }
        /// <summary>
        /// While the drawer is shown, the back press only asks the drawer to close and reports the
        /// press as handled.
        /// </summary>
        public override bool OnAndroidBackButtonPressed()
        {
            if (IsShown)
            {
                ResetRequested();
                return true;
            }

            return base.OnAndroidBackButtonPressed();
        }
        /// <summary>
        /// Emptying _lastRequestedItems makes the next SetRequestedAsync rebuild even for the
        /// previous selection; the view travels as the event sender.
        /// </summary>
        public void SetContentDirectly(View view)
        {
            Reset();
            _lastRequestedItems = new List<object>();
            SetScrollViewContentDirectlyRequested?.Invoke(view, EventArgs.Empty);
            DrawerOpenRequested?.Invoke(this, EventArgs.Empty);
            IsScrollViewContentSet = true;
        }

        #region Private
        /// <summary>
        /// Failures are logged, unless the view model is destroyed, and not rethrown, so the main
        /// widget already built stays in place.
        /// </summary>
        private async Task ExtendAsync()
        {
            if (DrawerContext == null)
            {
                _logger.LogDebug("DrawerContext null while trying to Extend");
                return;
            }

            try
            {
                await DrawerContext.BuildSecondaryWidgets();
            }
            catch (Exception e)
            {
                if (!IsDestroyed)
                {
                    _logger.LogError(e, "An error occurred while extending drawer");
                }
            }
        }

        private async Task<bool> InternalSetRequestedAsync(IList<object> items, Guid? pageContext = null, bool isNavigating = false)
        {
            _entityCache ??= _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000, null);

            // A request with the same count whose items contain every previous item counts as a
            // repeat and returns false with no change; for example, last [a, b] and new [b, a].
            if (items.Count == _lastRequestedItems.Count && _lastRequestedItems.TrueForAll(items.Contains)) return false;

            var hasContent = false;
            // A fresh request starts a new history; navigation calls pass true to keep it.
            if (!isNavigating)
            {
                _previousItems = new Stack<IList<object>>();
                CanNavigateBack = false;
            }
            _lastRequestedItems = [.. items];

            // Unhooking happens before the context is replaced, because afterwards only
            // _subscribedWidgets still reaches the old widgets; Reset clears direct content and
            // resets the old context.
            UnsubscribeWidgets();
            Reset();

            try
            {
                var previousDrawerContext = DrawerContext;
                DrawerContext = await CreateDrawerContextAsync(items, pageContext);

                if (DrawerContext != null)
                {
                    DrawerOpenRequested?.Invoke(this, EventArgs.Empty);
                    // Waits 275 ms (250 + 25) after the open request before building content.
                    await Task.Delay(Convert.ToInt32(250) + 25);
                    hasContent = await SetContentAsync(items);
                }
                
                // Closes only if a drawer was or is involved; when no builder supports the items
                // and there was no previous context, no close request is raised.
                var drawerIsOpen = (previousDrawerContext != null || DrawerContext != null);
                if(!hasContent & drawerIsOpen)
                {
                    RaiseDrawerCloseRequested();
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (!IsDestroyed)
                {
                    _logger.LogError(e, "An error occurred while creating the drawer");
                }
            }

            return hasContent;
        }

        private void ResetScrollViewContent()
        {
            // Raising the event with null as the view tells listeners to drop any directly set
            // content.
            SetScrollViewContentDirectlyRequested?.Invoke(null, EventArgs.Empty);
            IsScrollViewContentSet = false;
        }

        private async Task<bool> SetContentAsync(IList<object> items)
        {
            var hasContent = false;
            if (DrawerContext != null)
            {
                DrawerContext.SetEntities(items);
                // The main widget is told whether back history exists; secondary widgets are built
                // only when it reports content, but widgets are hooked either way.
                hasContent = await DrawerContext.BuildMainWidget(_previousItems.Any());
            }

            if (hasContent)
            {
                await ExtendAsync();
            }

            SubscribeWidgets();

            return hasContent;
        }
        /// <summary>
        /// Adds every builder's per-entity-type field list to the cache's type masks; with no cache
        /// it only logs.
        /// </summary>
        private void UpdateEntityCacheFromBuilders(IEnumerable<IWidgetBuilder> builders)
        {
            if (_entityCache == null)
            {
                _logger.LogDebug("Cache null trying to update cache from builders");
                return;
            }
            foreach (var builder in builders)
            {
                foreach (var pair in builder.EntityCacheFields)
                {
                    string entityType = pair.Key;
                    FieldList fieldList = pair.Value;

                    _entityCache.AddEntityTypeMask(entityType, fieldList);
                }
            }
        }

        /// <summary>
        /// For mixed types, the composite builder is used when present and it supports at least one
        /// of the types, and only entities of supported types reach it. Otherwise the first
        /// non-composite builder whose IsSupported returns true builds the context from all
        /// entities, or null is returned. Example: two A entities and one B, composite supports
        /// only A, so the context holds the two A entities.
        /// </summary>
        private async Task<IDrawerContext> CreateDrawerContextAsync(IList<object> entities, Guid? pageContext = null)
        {
            IDrawerContext drawerContext = null;
            var builders = _workspace.Components.Get<IWidgetBuilder>();

            UpdateEntityCacheFromBuilders(builders);

            // If entities of multiple types are selected, try to build a composite
            var context = new WidgetViewContext(entities, _entityCache, pageContext);
            var typeGroups = entities.GroupBy(t => t.GetType()).ToList();

            if (typeGroups.Count > 1)
            {
                var compositeBuilder = builders.FirstOrDefault(builder => builder.UniqueId == WidgetBuildersId.Composite);
                if (compositeBuilder != null)
                {
                    var supportedTypes = await compositeBuilder.GetSupportedTypes(context);
                    if (supportedTypes.Count > 0)
                    {
                        var supportedEntities = new List<object>();
                        foreach (var group in typeGroups)
                        {
                            // Groups are keyed by exact runtime type, so testing a group's first
                            // element decides for the whole group.
                            if (supportedTypes.Contains(group.FirstOrDefault()?.GetType())) group.ForEach(supportedEntities.Add);
                        }
                        context = new WidgetViewContext(supportedEntities, _entityCache, pageContext);
                        return await compositeBuilder.CreateDrawerContextAsync(context, _entityCache);
                    }
                }
            }

            // Reached for a single type, a missing composite builder, or a composite that supports
            // none of the types; the original context with every entity is used.
            foreach (var builder in builders.Where(builder => builder.UniqueId != WidgetBuildersId.Composite))
            {
                if (await builder.IsSupported(context))
                {
                    drawerContext = await builder.CreateDrawerContextAsync(context, _entityCache);
                    break;
                }
            }

            return drawerContext;
        }
        #endregion


        #region Called by Drawer
        /// <summary>
        /// Clears the history and the last request so the same selection can reopen; DrawerContext
        /// is kept, so its entities go out with DrawerHidden.
        /// </summary>
        internal void RaiseDrawerClosed(bool updateRequested)
        {
            IsShown = false;
            _lastRequestedItems = new List<object>();
            _previousItems = new Stack<IList<object>>();
            DrawerHidden?.Invoke(this, new DrawerHiddenEventArgs
            {
                UpdateRequested = updateRequested,
                Items = DrawerContext?.Entities
            });
            _logger.LogDebug("Drawer closed");
        }

        private void RaiseDrawerCloseRequested()
        {
            DrawerCloseRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The drawer is sliding down from fully open to its compact height; it stays shown.
        /// </summary>
        internal void RaiseDrawerClosing()
        {
            _logger.LogDebug("Drawer closing");
        }

        internal void RaiseDrawerShown()
        {
            _logger.LogDebug("Drawer opened");
            // OnAndroidBackButtonPressed relies on this flag to decide whether the back press
            // closes the drawer.
            IsShown = true;
        }
        #endregion


        #region WidgetModel hooking
        private void SubscribeWidgets()
        {
            var context = DrawerContext;
            if (context != null)
            {
                // Each hooked model is recorded so UnsubscribeWidgets can undo exactly these
                // handlers.
                foreach (var widgetModel in context.WidgetViewModels)
                {
                    widgetModel.CloseRequested += OnWidgetModelCloseRequested;
                    widgetModel.NavigationRequested += OnNavigationRequested;
                    _subscribedWidgets.Add(widgetModel);
                }
            }
        }

        private void UnsubscribeWidgets()
        {
            foreach (var widgetModel in _subscribedWidgets)
            {
                widgetModel.CloseRequested -= OnWidgetModelCloseRequested;
                widgetModel.NavigationRequested -= OnNavigationRequested;
            }

            _subscribedWidgets.Clear();
        }
        #endregion


        public override void OnDeviceDisplayInfoChanged(DisplayInfo displayInfo)
        {
            base.OnDeviceDisplayInfoChanged(displayInfo);
            // Tracks the current display height each time the device reports a display change.
            ScreenHeight = displayInfo.Height;
        }

        protected override void Destroy(bool destroying)
        {
            UnsubscribeWidgets();
            // Nulling the cache lets a later request build a new one through the ??= check.
            _entityCache?.Dispose();
            _entityCache = null;
            base.Destroy(destroying);
        }


        /// <summary>
        /// A widget's close request both asks the drawer to close and runs the closed handling at
        /// once, passing its updateRequested flag through.
        /// </summary>
        private void OnWidgetModelCloseRequested(object sender, bool updateRequested)
        {
            RaiseDrawerCloseRequested();
            RaiseDrawerClosed(updateRequested);
        }

        /// <summary>
        /// Pushes the current request before navigating so back returns to it; as an async void
        /// handler it logs failures here because they cannot reach a caller.
        /// </summary>
        private async void OnNavigationRequested(object sender, IList<object> e)
        {
            _previousItems.Push(_lastRequestedItems);

            try
            {
                await SetRequestedAsync(e, null, true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occurred while navigating in the drawer");
            }
            CanNavigateBack = _previousItems.Count > 0;
        }

        /// <summary>
        /// Runs the back navigation without awaiting it; failures are only logged.
        /// </summary>
        private void OnNavigateBackCommandExecuted()
        {
            OnNavigationBackRequested().OnException(exception =>
                _logger.LogError(exception, "Failed to navigate back.")).FireAndForget();
        }
        /// <summary>
        /// Pops and updates CanNavigateBack before rebuilding; the stored lists were already
        /// filtered, so the filtering in SetRequestedAsync is not run again, and isNavigating true
        /// keeps the rest of the stack.
        /// </summary>
        private async Task OnNavigationBackRequested()
        {
            if (!_previousItems.Any()) return;
            var items = _previousItems.Pop();
            CanNavigateBack = _previousItems.Count > 0;

            await InternalSetRequestedAsync(items, null, true);
        }
    }
}
