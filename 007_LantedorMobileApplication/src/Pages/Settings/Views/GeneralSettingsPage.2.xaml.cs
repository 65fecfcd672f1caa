using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Cells;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Application.Pages.Settings.Views
{
    public partial class GeneralSettingsPage : ContentPage
    {
        public GeneralSettingsPage()
        {
            // The cell lookup below needs the fields that InitializeComponent sets.
            InitializeComponent();
            if (DeviceInfo.DevicePlatform == DevicePlatform.Android)
            {
                // On Android the home page cell is forced into the disabled visual state, whatever
                // its binding to HomePageEnforced says.
                VisualStateManager.GoToState(_homePageCell, NavigationCell.StateDisabled);
            }
        }
    }
}
