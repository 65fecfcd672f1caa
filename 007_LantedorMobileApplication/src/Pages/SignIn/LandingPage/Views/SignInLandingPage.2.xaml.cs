using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.ViewModels;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views;

public partial class SignInLandingPage : ContentPage, IDestructible
{
}
