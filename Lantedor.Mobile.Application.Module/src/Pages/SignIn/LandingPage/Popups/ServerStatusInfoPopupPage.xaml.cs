/*
 * Popup page whose constructor builds the layout declared in its XAML markup.
 */
using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Popups
{
    public partial class ServerStatusInfoPopupPage : PopupPage
    {
        public ServerStatusInfoPopupPage()
        {
            // Must run before any XAML-named element is used, since those fields stay null until
            // then.
            InitializeComponent();
        }
    }
}
