/*
 * Flyout root page; back-button presses are handed to the FlyoutNavigationPage its XAML creates,
 * exposed as MainNavigation.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.SecurityCenterMobile.Common
{
    public sealed partial class MainAppPage : FlyoutPage
    {
        public Navigation.FlyoutNavigationPage MainNavigation => _mainAppNavigationPage;

        public MainAppPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed() => MainNavigation.SendBackButtonPressed();
    }
}
