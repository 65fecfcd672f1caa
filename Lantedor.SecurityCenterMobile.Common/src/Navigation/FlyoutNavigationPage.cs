using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.SecurityCenterMobile.Common.Navigation;

/// <summary>
/// Provides additional features to <see cref="GenNavigationPage"/>
/// </summary>
public sealed class FlyoutNavigationPage : GenNavigationPage
{
    /// <summary>
    /// Null until this page is parented by a FlyoutPage; until then IsPresented and
    /// IsGestureEnabled read false and ignore writes.
    /// </summary>
    private FlyoutPage? _flyoutPage;

    /// <summary>
    /// Raised when the value of the IsPresent property changed.
    /// </summary>
    public event EventHandler? IsPresentedChanged;

    /// <summary>
    /// Indicates whether or not the flyout menu is presented.
    /// </summary>
    /// <value><see langword="true"/> if the flyout menu is presented; <see langword="false"/> otherwise.</value>
    public bool IsPresented
    {
        get => _flyoutPage?.IsPresented ?? false;
        set
        {
            if (_flyoutPage is not null)
            {
                _flyoutPage.IsPresented = value;
            }
        }
    }

    /// <summary>
    /// Defines whether the menu can be opened with a left swipe.
    /// </summary>
    /// <value><see langword="true"/> if left swipe is enable to open the menu; <see langword="false"/> if disable.</value>
    public bool IsGestureEnabled
    {
        get => _flyoutPage?.IsGestureEnabled ?? false;
        set
        {
            if (_flyoutPage is not null)
            {
                _flyoutPage.IsGestureEnabled = value;
            }
        }
    }

    /// <summary>
    /// Creates a new instance of the <see cref="FlyoutNavigationPage"/>.
    /// </summary>
    /// <param name="root">The rootPage of the navigation page.</param>
    public FlyoutNavigationPage(Page root) : base(InstanceResolver.Resolve<INavigationService>(), root)
    {	
    }

    /// <summary>
    /// Used to create the <see cref="FlyoutNavigationPage"/> without <see cref="GenNavigationPage.CurrentPage"/>(used for code coverage).
    /// </summary>
    /// <param name="navigationService">Provides an abstraction for an application navigation service.</param>
    internal FlyoutNavigationPage(INavigationService navigationService) : base(navigationService)
    {
    }

    /// <inheritdoc cref="NavigationPage.OnParentSet"/>
    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Unsubscribe from the previous parent first so that reparenting never leaves a stale
        // handler raising events twice.
        if (_flyoutPage is not null)
        {
            _flyoutPage.IsPresentedChanged -= OnPresentedChanged;
        }

        // When the new parent is not a FlyoutPage, the previous reference is kept but is no longer
        // subscribed.
        if (Parent is FlyoutPage flyoutPage)
        {
            _flyoutPage = flyoutPage;
            _flyoutPage.IsPresentedChanged += OnPresentedChanged;
        }
    }

    /// <summary>
    /// When the hardware back button is pressed, if the flyout menu is presented and no modal page is displayed, the menu is closed.
    /// Otherwise, if navigation is blocked, we cancel the event; if the page stack contains no more than 2 pages,
    /// the application is exited, else we navigate to the previous page.
    /// </summary>
    /// <returns><see langword="true"/> if the event for back pressed is handle; false otherwise.</returns>
    public bool AndroidHardwareBackButtonPressed()
    {
        // If no modal page is displayed, close the flyout menu
        if (Navigation.ModalStack?.Count == 0 && IsPresented)
        {
            IsPresented = false;
            return true;
        }

        if (IsViewModelBlockingNavigation())
        {
            return true;
        }

        // A null stack makes the comparison false and falls through to normal navigation. With two
        // or fewer pages the event is handled even when the application cannot exit.
        if (Navigation.ModalStack?.Count == 0 && Navigation.NavigationStack?.Count <= 2)
        {
            if (Application.Current is IBackButtonExitApp backButtonExitApp)
            {
                backButtonExitApp.ExitApp();
            }

            return true;
        }

        CallNavigationService();
        return true;
    }

    /// <summary>
    /// When the back button is pressed, if no modal page is displayed and the page stack contains no more than 2 pages, the flyout menu is toggled.
    /// On the other hand if the navigation is blocked, the event will be canceled, otherwise the navigation service is called.
    /// </summary>
    /// <returns><see langword="true"/> if the event for back pressed is handle; false otherwise.</returns>
    protected override bool OnBackButtonPressed()
    {
        // At the first two levels the back button toggles the menu instead of navigating, and this
        // check runs before the navigation-blocking check.
        if (Navigation.ModalStack?.Count == 0 && Navigation.NavigationStack?.Count <= 2)
        {
            IsPresented = !IsPresented;
            return true;
        }

        if (IsViewModelBlockingNavigation())
        {
            return true;
        }

        CallNavigationService();
        return true;
    }

    private void OnPresentedChanged(object? sender, EventArgs args)
    {
        // Re-raises with this page as sender, so subscribers never see the FlyoutPage.
        IsPresentedChanged?.Invoke(this, args);
    }
}
