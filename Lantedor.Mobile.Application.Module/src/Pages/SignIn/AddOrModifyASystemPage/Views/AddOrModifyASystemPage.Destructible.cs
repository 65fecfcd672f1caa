using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Views;

public partial class AddOrModifyASystemPage : ContentPage, IDestructible
{
}
