using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views;

public partial class SignInLandingPage : ContentPage, IDestructible
{
    // The elements that InitializeComponent builds in code and the page animates.
    private SignInLandingPage SignInLandingPageCtl;
    private ExtendedGrid _mainGrid;
    private ExtendedGrid _logoSection;
    private ExtendedGrid _signinControls;
    private ExtendedLabel _cancelButton;
}
