/*
 * Keeps the entity browser control clear of a drawer while the page is visible. When the drawer
 * settles in its compact state, the control gets a bottom margin; the margin is removed as soon as
 * the drawer slides or is panned. Handlers are attached in OnAppearing and detached in
 * OnDisappearing, so repeat visits don't stack them.
 */
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using System;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;

public partial class AreaViewPage
{
    protected AreaViewPage()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
    }

    private void SubscribeDrawer()
    {
        if (_drawer != null)
        {
            _drawer.SlideStarted += OnSlideStarted;
            _drawer.SlideFinished += OnSlideFinished;
            _drawer.PanStarted += OnPanStarted;
        }
    }

    private void UnsubscribeDrawer()
    {
        if (_drawer != null)
        {
            _drawer.SlideStarted -= OnSlideStarted;
            _drawer.SlideFinished -= OnSlideFinished;
            _drawer.PanStarted -= OnPanStarted;
        }
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Subscribe to drawer events
        SubscribeDrawer();

        // Called directly so the margin matches the drawer's current state on appearing, before
        // any slide event arrives.
        OnSlideFinished(null, null);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Unsubscribe drawer events
        UnsubscribeDrawer();
    }

    private void OnSlideStarted(object sender, EventArgs e)
    {
        // The margin is cleared only when the state is not the enum's default value.
        if (_drawer.CurrentState != default(Mobile.Interfaces.Data.DrawerState))
        {
            _entityBrowserCtl.Margin = new Thickness();
        }
    }

    private void OnSlideFinished(object sender, EventArgs e)
    {
        // Only apply margin if the state is completely collapsed
        if (_drawer.CurrentState == Mobile.Interfaces.Data.DrawerState.Compact)
        {
            var OFFSET = 6;

            // For example, a DrawerHeight of 60 gives a bottom margin of 54, leaving 6 units of
            // overlap with the drawer.
            _entityBrowserCtl.Margin = new Thickness(0, 0, 0, _drawer.DrawerHeight - OFFSET);
        }
    }

    private void OnPanStarted(object sender, EventArgs e)
    {
        // Remove margin as soon as the user starts dragging
        _entityBrowserCtl.Margin = new Thickness();
    }
}
