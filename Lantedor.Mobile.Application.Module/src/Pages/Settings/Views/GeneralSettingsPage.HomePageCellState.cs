/*
 * Puts the home page cell's view into the Disabled visual state when running on Android, leaving
 * its state unchanged on other platforms.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Cells;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Application.Pages.Settings.Views
{
    public partial class GeneralSettingsPage : ContentPage
    {
        // Called from the constructor after InitializeComponent, which sets the cell field.
        private void SetHomePageCellPlatformState()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                // This switches only the view's visual state through VisualStateManager; this
                // method sets nothing else on the cell.
                VisualStateManager.GoToState(_homePageCell.View, VisualStateManager.CommonStates.Disabled);
            }
        }
    }
}
