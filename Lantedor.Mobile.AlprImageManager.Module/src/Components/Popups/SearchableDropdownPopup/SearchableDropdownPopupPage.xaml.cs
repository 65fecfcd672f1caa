namespace Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;

/// <summary>
/// Popup listing items to pick one from, with a search that narrows the list; its view model is
/// attached by AutowireViewModel.
/// </summary>
public sealed partial class SearchableDropdownPopupPage : ContentPage
{
    public SearchableDropdownPopupPage()
    {
        InitializeComponent();
    }
}
