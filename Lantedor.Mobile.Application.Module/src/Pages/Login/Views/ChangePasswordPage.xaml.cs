/*
 * Popup page code-behind whose constructor only builds the layout from its compiled XAML.
 */
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Application.Pages.Login.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : Core.PopupPage
    {
        public ChangePasswordPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
