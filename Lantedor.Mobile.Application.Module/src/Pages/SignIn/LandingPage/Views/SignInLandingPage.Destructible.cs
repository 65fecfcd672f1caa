using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.ViewModels;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views;

public partial class SignInLandingPage : IDestructible
{
}
