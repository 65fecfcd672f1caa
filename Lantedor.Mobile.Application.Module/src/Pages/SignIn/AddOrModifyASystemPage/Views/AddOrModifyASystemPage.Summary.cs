using System.Runtime.CompilerServices;

using CommunityToolkit.Maui.Views;

using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.Services.SignIn.Options.Methods;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Views
{
    /// <summary>
    /// This page is used to add or modify a system connection configuration. It uses <see cref="AddOrModifyASystemPageViewModel"/>.
    /// </summary>
    /// <seealso cref="Microsoft.Maui.Controls.ContentPage" />
    /// <seealso cref="Lantedor.Mobile.Core.Mvvm.IDestructible" />
    public partial class AddOrModifyASystemPage : IDestructible
    {
    }
}
