/*
 * Slides the logo section upward and then fades in the sign-in controls, once the page's size is
 * known. OnAppearing starts at once, or defers to the first SizeChanged while Height is still
 * negative. Initialize works out the slide distance from the grid's row proportions. Depending on
 * the view model's animation duration, it slides after a one-shot 300 ms timer, slides
 * immediately, or does nothing. Destroy unhooks the handlers and disposes the timer, and
 * IsDestroyed stops a pending tick from animating.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;
using System;
using System.Linq;
using System.Threading;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views
{
    public partial class SignInLandingPage : ContentPage, IDestructible
    {
        private Timer _initialTimer;
        private double _translation;
        private bool _hasAnimationOccured;
        private readonly IThreadService _threadService;

        private AnimationHelper.AnimationDuration AnimationDuration
        {
            // Falls back to None when the BindingContext is not the view model, so Initialize then
            // skips the animation entirely.
            get { return (BindingContext as ViewModels.SignInLandingPageViewModel)?.AnimationDuration ?? AnimationHelper.AnimationDuration.None; }
        }

        public bool IsDestroyed { get; private set; }

        public SignInLandingPage()
        {
            InitializeComponent();
            _threadService = InstanceResolver.Resolve<IThreadService>();
            _cancelButton.PropertyChanged += OnPropertyChanged;
        }

        public void Destroy()
        {
            IsDestroyed = true;
            SizeChanged -= OnSizeChanged;
            _cancelButton.PropertyChanged -= OnPropertyChanged;
            _initialTimer?.Dispose();
            _initialTimer = null;
        }

        #region Events Handling
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VisualElement.IsEnabled))
            {
                // Only becoming enabled changes the color; disabling leaves whatever color is
                // current.
                if (_cancelButton.IsEnabled)
                {
                    _cancelButton.TextColor = ThemeService.GetColor("UnreachableServer");
                }
            }
        }
        #endregion

        private void InitialDelayTick(object state)
        {
            // Swaps the field to null before disposing, so Destroy will not dispose this fired
            // one-shot timer again.
            Interlocked.Exchange(ref _initialTimer, null)?.Dispose();
            if (IsDestroyed)
            {
                return;
            }
            StartInitialShow();
        }

        private void StartInitialShow()
        {
            // Timer ticks arrive off the UI thread, so the animation is queued onto the main
            // thread.
            _threadService.QueueOnMainThread(() =>
            {
                var delay = AnimationDuration == AnimationHelper.AnimationDuration.Long ? 500 : 300;
                AnimationHelper.TranslateTo(_logoSection, 0, -1 * _translation, (uint)delay, _ => OnSlideUpCompleted());
            });
        }

        private void InitializeLogoAnimationTranslation()
        {
            var totalSize = _mainGrid.RowDefinitions.Sum(row => row.Height.Value);
            var topRowHeight = _mainGrid.RowDefinitions[0].Height.Value;
            // Row heights are summed as raw values regardless of unit. For rows 1, 2 and 1, the
            // ratio is 0.25; on an 800-high grid the logo moves up 200.
            var ratio = topRowHeight / totalSize;
            _translation = ratio * _mainGrid.Height;
        }

        private void Initialize()
        {
            InitializeLogoAnimationTranslation();
            if (AnimationDuration == AnimationHelper.AnimationDuration.Long)
            {
                // Due time 300 with an infinite period fires exactly once.
                _initialTimer = new Timer(InitialDelayTick, null, 300, Timeout.Infinite);
            }
            else if (AnimationDuration != AnimationHelper.AnimationDuration.None)
            {
                StartInitialShow();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A negative height means layout has not run yet, so the translation cannot be
            // computed.
            if (Height < 0)
            {
                SizeChanged += OnSizeChanged;
            }
            else Initialize();
        }

        private void OnSizeChanged(object sender, EventArgs eventArgs)
        {
            // Unsubscribes first so later resizes do not restart the animation.
            SizeChanged -= OnSizeChanged;
            Initialize();
        }

        private void OnSlideUpCompleted()
        {
            // The flag is never reset, so the fade runs at most once per page instance.
            if (!_hasAnimationOccured)
            {
                _threadService.QueueOnMainThread(() =>
                {
                    // Opacity is zeroed before showing the controls so they do not flash at full
                    // opacity before the fade.
                    _signinControls.Opacity = 0;
                    _signinControls.IsVisible = true;
                    AnimationHelper.FadeTo(_signinControls, 1, 300, null);
                });
                _hasAnimationOccured = true;
            }
        }
    }
}
