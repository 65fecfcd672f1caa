using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Resources.Styles.Components.V2;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Views;

public partial class AddOrModifyASystemPage : ContentPage, IDestructible
{
    /// <summary>
    /// With no default value given, the bindable property starts as false; its name comes from
    /// nameof, so renaming the CLR property keeps them matched.
    /// </summary>
    public static readonly BindableProperty IsSoftInputShowingProperty = BindableProperty.Create(nameof(IsSoftInputShowing), typeof(bool), typeof(AddOrModifyASystemPage));

    public bool IsSoftInputShowing { set; get; }
}
