/*
 * Implements a bottom drawer that moves its main grid vertically between three resting positions:
 * SlidedUp (translation 0, fully raised), Compact (half the view height down) and Hidden (a full
 * height down). Gripper pans and taps, view-model open and close requests, and height changes all
 * lead to SlideAsync or ResetDrawerToState, which set _currentState and the grid translation.
 * After an animation completes, PostTranslation applies the side effects for the reached state.
 * DrawerHeight is recomputed after each move as the visible part of the view. Destroy detaches the
 * gesture commands and handlers the constructor attaches.
 */
#nullable enable

using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Workspace.Components.Widgets;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Widgets.Views;

public partial class Drawer : ExtendedContentView, IDrawer, IDestructible
{
    #region Constructor

    /// <summary>
    /// Creates new <see cref="Drawer" />
    /// </summary>
    public Drawer()
    {
        // Designer friendly
        InitializeComponent();

        _logger = InstanceResolver.Resolve<ILogger<Drawer>>();
        _deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>()!;
        _elementCleanupService = InstanceResolver.Resolve<IElementCleanupService>();

        BackgroundColor = Colors.Transparent;
        DrawerHeight = 0;

        // View-model events are subscribed only if a DrawerViewModel is already the binding
        // context when the constructor runs.
        if (DrawerViewModel != null)
        {
            DrawerViewModel.DrawerCloseRequested += OnViewModelDrawerCloseRequested;
            DrawerViewModel.DrawerOpenRequested += OnViewModelDrawerOpenRequested;
            DrawerViewModel.SetScrollViewContentDirectlyRequested += OnViewModelSetScrollViewContentDirectlyRequested;
        }

        // Every element removed from the widgets container is handed to the cleanup service.
        _widgetsContainer.ChildRemoved += OnWidgetsContainerChildRemoved;

        var builder = InstanceResolver.Resolve<ICommandBuilder>();
        // Pan updates use the builder configured with ThatOmitsEventTracking, while the tap
        // command below uses the builder's default configuration.
        PanEffect.SetPanUpdatedCommand(_gripperFrame, builder.ThatOmitsEventTracking().Build<PanUpdatedEventArgs>(OnPanUpdated));
        MultiTapEffect.SetSingleTapCommand(_gripperFrame, builder.Build<TouchArgs>(ExecuteOnSingleTapCommandAsync));

        // Places the drawer off-screen with no animation, so the first open always slides in from
        // Hidden.
        ResetDrawerToState(DrawerState.Hidden);
    }

    #endregion

    #region Private Methods

    private async Task ExecuteOnSingleTapCommandAsync(TouchArgs obj)
    {
        try
        {
            // The tap toggles between the two open states, so a tap while Hidden goes towards
            // SlidedUp. It passes fromUser=true, so it is not blocked by a slide that is still
            // running.
            await SlideAsync(_currentState == DrawerState.SlidedUp ? DrawerState.Compact : DrawerState.SlidedUp, true);
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "An error has occurred after tapping drawer");
        }
    }

    private void OnPanUpdated(PanUpdatedEventArgs e)
    {
        // A cancelled gesture is settled the same way as a completed one, so the drawer never
        // stays at a mid-drag offset because of a cancel.
        if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
        {
            OnPanned();
        }
        else if (e.StatusType == GestureStatus.Running)
        {
            OnPanning(e);
        }
        else if (e.StatusType == GestureStatus.Started)
        {
            // TotalX and TotalY restart at zero for each gesture, so the per-update delta tracking
            // has to restart with them.
            _previousTotalX = 0;
            _previousTotalY = 0;
            _previousDeltaY = 0;
            _previousDeltaX = 0;
        }
    }

    /// <summary>
    /// Disconnects all relevant data context events
    /// </summary>
    public void Destroy()
    {
        try
        {
            MultiTapEffect.SetSingleTapCommand(_gripperFrame, null);
            PanEffect.SetPanUpdatedCommand(_gripperFrame, null);
            _widgetsContainer.ChildRemoved -= OnWidgetsContainerChildRemoved;

            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerCloseRequested -= OnViewModelDrawerCloseRequested;
                DrawerViewModel.DrawerOpenRequested -= OnViewModelDrawerOpenRequested;
                DrawerViewModel.SetScrollViewContentDirectlyRequested -= OnViewModelSetScrollViewContentDirectlyRequested;
            }
        }
        finally
        {
            // Set in finally so the view counts as destroyed even if a detach step throws.
            IsDestroyed = true;
        }
    }

    private async void OnViewModelDrawerOpenRequested(object? sender, EventArgs e)
    {
        // If the drawer is already open in the other open state, the request is ignored rather
        // than moving it. If it is already in OpenInState, SlideAsync takes its same-state path.
        var otherOpenDrawerState = OpenInState == DrawerState.Compact ? DrawerState.SlidedUp : DrawerState.Compact;
        if (CurrentState != otherOpenDrawerState)
            await SlideAsync(OpenInState);
    }

    private void OnWidgetsContainerChildRemoved(object? sender, ElementEventArgs childRemovedArgs)
    {
        _elementCleanupService.Destroy(childRemovedArgs.Element);
    }

    private void OnViewModelSetScrollViewContentDirectlyRequested(object? sender, EventArgs e)
    {
        // A View sender replaces the scroll content. Any other sender restores the content that
        // was saved. The original is captured only once, so repeated replacements still restore
        // the first content.
        if (sender is View view)
        {
            _oldContent ??= _widgetsScrollView.Content;
            _widgetsScrollView.Content = view;
            _widgetsScrollView.ForceLayout();
        }
        else if (_oldContent != null)
        {
            _widgetsScrollView.Content = _oldContent;
            _oldContent = null;
        }
    }

    /// <summary>
    /// Closes drawer and reset viewmodel to defaults
    /// </summary>
    public async Task CloseAsync(bool fromUser = false)
    {
        var canCloseDelegate = DrawerViewModel?.CanCloseDelegate;
        if (canCloseDelegate != null)
        {
            // A user close first re-slides to the current state, which snaps a half-dragged drawer
            // back before the delegate is asked. If the delegate refuses, the drawer stays there.
            if (fromUser) await SlideAsync(CurrentState, fromUser);
            var canClose = await canCloseDelegate();
            if (!canClose)
                return;
        }

        DrawerViewModel?.RaiseDrawerClosed(false);
        await SlideAsync(DrawerState.Hidden, fromUser);
    }

    private void ComputeDrawerHeight()
    {
        // Visible height is the part of the view not pushed down. For example, with Height 800 and
        // TranslationY 400 (Compact), DrawerHeight is 400.
        DrawerHeight = Height - _mainGrid.TranslationY;
    }

    private double CalculateDrawerHeightFor(double conditionalDrawerHeight)
    {
        // Only ratios in (0, 1] are accepted. Anything else logs a warning and returns 0, which is
        // the SlidedUp translation.
        if (conditionalDrawerHeight <= 1 && conditionalDrawerHeight > 0)
        {
            return Height * conditionalDrawerHeight;
        }

        _logger.LogWarning(
            "Invalid conditional drawer height value : {conditionalDrawerHeight}",
            conditionalDrawerHeight);
        return 0;
    }

    private double GetScreenRatioOfDrawer()
    {
        var screenHeight = Height;
        var drawerYTranslation = _mainGrid.TranslationY;

        // Ratio of the view covered by the drawer: with Height 1000 and TranslationY 300 this
        // gives 0.7. Without a positive height, it reports the drawer as fully shown.
        if (screenHeight > 0)
            return 1 - (_mainGrid.TranslationY / screenHeight);

        _logger.LogWarning(
            "ScreenHeight evaluated to {screenHeight} while trying to get screen ratio, Drawer Y Translation : {drawerYTranslation}",
            screenHeight,
            drawerYTranslation);

        return 1;
    }

    private double GetTranslationY(DrawerState neededState)
    {
        // Maps a state to a downward translation: SlidedUp is 0, Compact is Height*0.5, and Hidden
        // and any other value are Height*1.
        return neededState switch
        {
            DrawerState.SlidedUp => 0,
            DrawerState.Compact => CalculateDrawerHeightFor(CompactModeScreenRatio),
            DrawerState.Hidden => CalculateDrawerHeightFor(1),
            _ => CalculateDrawerHeightFor(1)
        };
    }

    private void PostTranslation(bool executeActionOnSlidedUp = true)
    {
        try
        {
            ComputeDrawerHeight();
            switch (_currentState)
            {
                case DrawerState.Hidden:
                    if (DrawerViewModel != null)
                    {
                        // Reaching Hidden resets the view model to its defaults, so reopening
                        // starts from a clean state.
                        DrawerViewModel.Reset();
                        DrawerViewModel.IsShown = false;
                    }

                    break;
                case DrawerState.SlidedUp:
                    // If the single widget's ExecuteAction returns true, the drawer snaps back to
                    // Compact one second later without animation, through ResetDrawerToState.
                    if (executeActionOnSlidedUp && OnSlideUpExecuteActionWidget())
                        Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1), Compact);
                    // Scrolling is enabled only when fully raised. In Compact it stays off, so
                    // vertical pans move the drawer instead of the list.
                    if (DrawerViewModel != null) DrawerViewModel.IsShown = true;
                    EnableScrolling(true);
                    break;
                case DrawerState.Compact:
                    DrawerViewModel?.RaiseDrawerShown();
                    EnableScrolling(false);
                    break;
            }

            // Clearing the origin lets the next pan record a fresh starting translation in
            // OnPanning.
            if (!double.IsNaN(_originTranslationY) && _currentState == DrawerState.Compact)
            {
                _originTranslationY = double.NaN;
            }

            SlideFinished?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "An error has occurred after drawer animation");
        }
    }

    private async Task SlideAsync(DrawerState neededState, bool fromUser = false)
    {
        var shouldExecuteActionOnSlideUp = true;
        // Programmatic slides are dropped while an animation runs. User slides always proceed and
        // supersede the running one.
        if (_slideInProgress.HasValue && !fromUser)
            return;
        if (_currentState == neededState)
        {
            // nothing to do, except if we want fade in/fade out and we must execute the action on slideup
            switch (neededState)
            {
                // Same state: re-raising SlidedUp only re-applies the dimming overlay, and
                // re-entering Compact clears it and raises closing. No animation or
                // PostTranslation runs.
                case DrawerState.SlidedUp when CanExecuteActionWidget(fromUser):
                    FadeToBlack();
                    break;
                case DrawerState.Compact:
                    _overFrame.Opacity = 0;
                    DrawerViewModel?.RaiseDrawerClosing();
                    break;
            }

            return;
        }

        if (fromUser)
        {
            SlideStarted?.Invoke(this, EventArgs.Empty);

            var otherOpenDrawerState = OpenInState == DrawerState.SlidedUp ? DrawerState.Compact : DrawerState.SlidedUp;
            // A user slide started from the open state that is not OpenInState suppresses the
            // widget action on arrival.
            shouldExecuteActionOnSlideUp = _currentState != otherOpenDrawerState;
        }

        // SlidedUp is only reached by a user gesture when the drawer holds exactly one widget
        // whose CanExecuteAction is true. Otherwise the request lands in Compact. For example, a
        // programmatic SlidedUp request goes to Compact.
        this._currentState = neededState == DrawerState.SlidedUp && !CanExecuteActionWidget(fromUser)
            ? DrawerState.Compact
            : neededState;
        // Records the target so the check after the await can tell whether another slide or a
        // reset took over during the animation.
        _slideInProgress = this._currentState;

        double translationTo = GetTranslationY(this._currentState);
        uint animationSpeed = _animationSpeed;
        // The switch uses the requested state, not the possibly remapped _currentState, so a
        // SlidedUp request remapped to Compact still takes the 400 ms speed and fades the overlay.
        switch (neededState)
        {
            case DrawerState.SlidedUp:
                animationSpeed = 400;
                FadeToBlack();
                break;
            case DrawerState.Compact:
                DrawerViewModel?.RaiseDrawerClosing();
                break;
        }

        var task = _mainGrid.TranslateTo(_mainGrid.TranslationX, translationTo, animationSpeed,
            _animationEasing);

        await task;
        // A newer SlideAsync or ResetDrawerToState changed _slideInProgress, so this slide must
        // not run the post-arrival logic for a state it no longer owns.
        if (_slideInProgress != _currentState) return;

        PostTranslation(shouldExecuteActionOnSlideUp);
        _slideInProgress = null;
    }

    private void EnableScrolling(bool shouldScrollingBeEnabled)
    {
        // Skips redundant sets, so the log entry is written only on real changes.
        if (_widgetsScrollView.ScrollEnabled == shouldScrollingBeEnabled) return;

        _widgetsScrollView.ScrollEnabled = shouldScrollingBeEnabled;

        _logger.LogInformation(
            "Drawer scrolling changed, Drawer scrollView set to {shouldScrollingBeEnabled}",
            shouldScrollingBeEnabled);
    }

    private bool CanExecuteActionWidget(bool fromUser = true)
        => (FindSingleWidgetBindingContext()?.CanExecuteAction ?? false) & fromUser;

    private bool OnSlideUpExecuteActionWidget()
        => FindSingleWidgetBindingContext()?.ExecuteAction() ?? false;

    private IWidgetViewModel? FindSingleWidgetBindingContext()
    {
        if (DrawerViewModel == null) return null;

        var widgetViewModels = DrawerViewModel.DrawerContext?.WidgetViewModels;
        // The drawer counts as single-widget only with exactly one view model. Zero or several
        // yield null.
        if (widgetViewModels?.Count > 1)
            return null;
        return widgetViewModels?.FirstOrDefault();
    }

    private Task CloseDrawerAsync(bool fromUser = false)
    {
        return CloseAsync(fromUser);
    }

    private void FadeToBlack()
    {
        // Fire-and-forget fade of the overlay to 0.8 opacity, using the default speed and easing.
        _ = _overFrame.FadeTo(0.8, _animationSpeed, _animationEasing);
    }

    private static void OnPropertyMainContentChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var drawer = bindable as Drawer;
        drawer?.OnMainContentChanged();
    }

    private void OnMainContentChanged()
    {
        // A null MainContent leaves the previous content in place.
        if (MainContent != null)
        {
            _mainContent.Content = MainContent;
        }
    }

    private async void OnViewModelDrawerCloseRequested(object? sender, EventArgs e)
    {
        try
        {
            await CloseDrawerAsync();
        }
        catch (Exception ex)
        {
            // The handler is async void, so exceptions are caught and logged here instead of
            // escaping.
            _logger.LogInformation(ex, "An error has occurred while closing drawer");
        }
    }

    private void Compact()
    {
        ResetDrawerToState(DrawerState.Compact);
    }

    private void ResetDrawerToState(DrawerState wantedState)
    {
        // Jumps straight to a state without animation. Clearing _slideInProgress makes any running
        // SlideAsync skip its PostTranslation.
        _overFrame.Opacity = 0;
        _slideInProgress = null;
        _currentState = wantedState;
        _mainGrid.TranslationY = GetTranslationY(wantedState);
        ComputeDrawerHeight();
    }

    private void OnPanning(PanUpdatedEventArgs e)
    {
        // The keyboard is hidden on the first Running update of each drag.
        if (!_isPanning)
            InstanceResolver.Resolve<IKeyboardService>().HideKeyboard();

        // Pan totals are cumulative since the gesture started, so the per-update movement is the
        // difference from the last applied total.
        var calculatedDeltaY = e.TotalY - _previousTotalY;
        var calculatedDeltaX = e.TotalX - _previousTotalX;

        if (_deviceInfoService.DeviceOS == DeviceOS.Android)
        {
            // On Android the previous delta is added back to each computed delta.
            calculatedDeltaY += _previousDeltaY;
            calculatedDeltaX += _previousDeltaX;
        }

        _isSlidingDown = calculatedDeltaY > 0;
        _isPanning = true;
        // While fully raised with scrolling on, upward drags belong to the scroll view. The totals
        // are not stored, so the movement builds up until the drawer takes over.
        var shouldKeepIgnoringPanForScrollViewScrolling =
            CurrentState == DrawerState.SlidedUp && !_isSlidingDown && _widgetsScrollView.ScrollEnabled;
        if (shouldKeepIgnoringPanForScrollViewScrolling)
            return;
        EnableScrolling(false);

        // The first dominant axis locks the gesture. Once horizontal, every later update is
        // ignored until the pan ends.
        if (!_isSlidingHorizontally && (_isSlidingVertically || Math.Abs(calculatedDeltaY) > Math.Abs(calculatedDeltaX)))
        {
            _isSlidingVertically = true;
        }
        else if (!_isSlidingVertically &&
                 (_isSlidingHorizontally || Math.Abs(calculatedDeltaY) < Math.Abs(calculatedDeltaX)))
        {
            _isSlidingHorizontally = true;
            return;
        }

        // A single update moving more than 250 pixels counts as a fling and bypasses the
        // minimum-distance check on release.
        _highVelocity = Math.Abs(calculatedDeltaY) > 250; // in pixels, not SI units

        // The origin is recorded once per drag. It stays set until a slide reaches Compact.
        if (double.IsNaN(_originTranslationY))
        {
            _originTranslationY = _mainGrid.TranslationY;
            PanStarted?.Invoke(this, EventArgs.Empty);
        }

        // The grid follows the finger directly. Snapping to a resting state happens only in
        // OnPanned.
        _mainGrid.TranslationY += calculatedDeltaY;
        _previousTotalY = e.TotalY;
        _previousTotalX = e.TotalX;
        _previousDeltaX = calculatedDeltaX;
        _previousDeltaY = calculatedDeltaY;
    }

    private async void OnPanned()
    {
        try
        {
            // A tap, or a pan ignored before any Running update, leaves nothing to settle.
            if (!_isPanning)
            {
                return;
            }

            //Setting variable to fals even if it's possible not to reduce property set execution time.
            _isPanning = _isSlidingVertically = _isSlidingHorizontally = false;
            // Releases within 15 pixels of the origin, without a fling, leave the drawer where it
            // was dropped.
            bool hasMinDelta = _highVelocity || Math.Abs(_mainGrid.TranslationY - _originTranslationY) > 15;

            _highVelocity = false;
            if (!hasMinDelta)
            {
                return;
            }

            // Fraction of the view left uncovered, which equals TranslationY/Height. For example,
            // 700 of 1000 gives 0.7.
            var freeYAxisScreenSpaceRatio = 1 - GetScreenRatioOfDrawer();
            const double screenRatioThresholdToHideDrawer = 0.66;

            // Hides past two thirds of free space. From Compact it also hides once at least half
            // is free, for example at 0.55.
            var shouldHide = freeYAxisScreenSpaceRatio >= screenRatioThresholdToHideDrawer ||
                             (_currentState == DrawerState.Compact &&
                              freeYAxisScreenSpaceRatio >= CompactModeScreenRatio);

            if (shouldHide)
            {
                await CloseDrawerAsync(true);
                return;
            }

            // From SlidedUp, any release that is not hidden and not dragged above the top goes to
            // Compact.
            var shouldGoToCompact = _currentState == DrawerState.SlidedUp && freeYAxisScreenSpaceRatio >= 0;
            if (shouldGoToCompact)
            {
                await SlideAsync(DrawerState.Compact, true);
                return;
            }

            // From Compact, a release below the half-height threshold raises the drawer, and the
            // hide check already took values of 0.5 and above.
            var shouldGoToSlidedUp =
                _currentState == DrawerState.Compact && freeYAxisScreenSpaceRatio <= CompactModeScreenRatio;
            if (shouldGoToSlidedUp)
            {
                await SlideAsync(DrawerState.SlidedUp, true);
                return;
            }

            // Anything left, such as a drag above the top, snaps back to the current state.
            await SlideAsync(_currentState, fromUser: true);
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "An error has occurred after panning drawer");
        }
        finally
        {
            // Reset in finally so an early return or an exception does not leave the downward flag
            // set for the next gesture.
            _isSlidingDown = false;
        }
    }

    private void _widgetsScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        // Both buttons disappear as soon as the list is scrolled away from the top.
        _backButton.Opacity = e.ScrollY > 0.1 ? 0 : 1;
        _closeButton.Opacity = e.ScrollY > 0.1 ? 0 : 1;
    }

    /// <summary>
    /// Entry point to refresh drawer position relatively to current state. This method aims to be
    /// used by non-gesture based sources (external events from app)
    /// </summary>
    public Task RefreshDrawerPositionAsync()
    {
        // fromUser=false, so this does nothing while a slide animation is running.
        return SlideAsync(CurrentState, false);
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        switch (propertyName)
        {
            // A new height invalidates the ratio-based translations, so the grid is repositioned
            // at once without animation.
            case "Height":
                _mainGrid.TranslationY = GetTranslationY(CurrentState);
                ComputeDrawerHeight();
                break;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Backing store for the <see cref="DrawerHeight" /> property
    /// </summary>
    public static readonly BindableProperty DrawerHeightProperty =
        BindableProperty.Create(
            nameof(DrawerHeight), typeof(double),
            typeof(Drawer), 0.0, BindingMode.TwoWay);

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    public double DrawerHeight
    {
        get => (double)GetValue(DrawerHeightProperty);
        set => SetValue(DrawerHeightProperty, value);
    }

    /// <summary>
    /// Backing store for the <see cref="MainContent" /> property
    /// </summary>
    public static readonly BindableProperty MainContentProperty =
        BindableProperty.Create(
            nameof(MainContent),
            typeof(View),
            typeof(Drawer),
            null, BindingMode.TwoWay, null, OnPropertyMainContentChanged);

    /// <summary>
    /// Contains main content.
    /// </summary>
    public View MainContent
    {
        get => (View)GetValue(MainContentProperty);
        set => SetValue(MainContentProperty, value);
    }

    /// <summary>
    /// Tests for the current state of the drawer position
    /// </summary>
    public DrawerState CurrentState => _currentState;

    /// <summary>
    /// Avoir le state dans lequel le drawer sera ouvert
    /// </summary>
    public static readonly BindableProperty OpenInStateProperty =
        BindableProperty.Create(
            nameof(OpenInState), typeof(DrawerState),
            typeof(Drawer), DrawerState.Compact, BindingMode.TwoWay);

    /// <summary>
    /// State in which the drawer is first open ( Default : compact state)
    /// </summary>
    public DrawerState OpenInState
    {
        get => (DrawerState)GetValue(OpenInStateProperty);
        set => SetValue(OpenInStateProperty, value);
    }

    private DrawerViewModel? DrawerViewModel => BindingContext as DrawerViewModel;

    ///<inheritdoc />
    public bool IsDestroyed { get; private set; }

    #endregion

    #region Events

    ///<inheritdoc />
    public event EventHandler? SlideStarted;

    ///<inheritdoc />
    public event EventHandler? SlideFinished;

    ///<inheritdoc />
    public event EventHandler? PanStarted;

    #endregion


    #region Fields

    /// <summary>
    /// NaN means no drag origin has been recorded yet.
    /// </summary>
    private double _originTranslationY = double.NaN;
    /// <summary>
    /// Compact places the top of the drawer halfway down the view. The same ratio is also a release
    /// threshold in OnPanned.
    /// </summary>
    private const double CompactModeScreenRatio = 0.5;
    private readonly uint _animationSpeed = 250;
    private readonly Easing _animationEasing = Easing.SinInOut;
    /// <summary>
    /// Target state of the running animation. It is null when idle or after a reset.
    /// </summary>
    private DrawerState? _slideInProgress;
    private DrawerState _currentState;

    private const int GestureDeltaThresholdToDifferentiatePanFromTapInPixels = 15;
    private readonly ILogger _logger;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IElementCleanupService _elementCleanupService;

    /// <summary>
    /// Original scroll content, held while a replacement view is shown.
    /// </summary>
    private View? _oldContent;

    private bool
        _highVelocity,
        _isSlidingDown,
        _isPanning,
        _isSlidingHorizontally,
        _isSlidingVertically;

    /// <summary>
    /// Last applied pan totals and deltas. They are zeroed at each gesture start.
    /// </summary>
    private double _previousTotalY, _previousTotalX, _previousDeltaY, _previousDeltaX;

    #endregion
}
