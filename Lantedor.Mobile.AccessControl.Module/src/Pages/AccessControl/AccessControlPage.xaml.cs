using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Controls;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class AccessControlPage : ContentPage
{
    public AccessControlPage()
    {
        InitializeComponent();
        Title = Lantedor.Resources.Resources.Resources.STE_LABEL_ACCESSCONTROL;

        ViewModelHelper.SetAutowireViewModel(this, true);

        // The view model's LoadAsync runs through OnShown with no cancellation token, so once it
        // starts it keeps going even if the page is left.
        OnShown(Load);
    }

    protected override void OnDisappearing()
    {
        // Empty out the search input in case the text hasn't yet been sent.
        // This is to ensure that the search doesn't get triggered when the user navigates back to this page.
        _searchView.CancelAllPendingSearch();
        // The SearchString binding is OneWayToSource, so clearing it here also clears the view
        // model's SearchText.
        _searchView.SearchString = string.Empty;
        base.OnDisappearing();
    }

    private async Task Load()
    {
        // This cast assumes the autowired BindingContext is an AccessControlPageViewModel and
        // throws if it isn't.
        await ((AccessControlPageViewModel)BindingContext).LoadAsync(CancellationToken.None);
    }
}
