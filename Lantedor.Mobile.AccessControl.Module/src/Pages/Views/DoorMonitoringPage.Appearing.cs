/*
 * Each time the page appears, it sets the Done and Lock buttons' visual states from their enabled
 * flags, then runs the base appearing logic.
 */
using Lantedor.Mobile.AccessControl.Pages.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.AccessControl.Pages.Views;

public partial class DoorMonitoringPage : ContentPage
{
    /// <summary>
    /// Called when [attached to window].
    /// </summary>
    protected override void OnAppearing()
    {
        // Done uses the top-bar state pair and Lock the ordinary button pair; both are read once
        // here, so later enabled changes aren't reflected.
        VisualStateManager.GoToState(btnDone, btnDone.IsEnabled
            ? GlobalStyles.VisualState.TopBarButtonEnabled
            : GlobalStyles.VisualState.TopBarButtonDisabled);
        VisualStateManager.GoToState(btnLock, btnLock.IsEnabled
            ? GlobalStyles.VisualState.ButtonEnabled
            : GlobalStyles.VisualState.ButtonDisabled);

        base.OnAppearing();
    }
}
