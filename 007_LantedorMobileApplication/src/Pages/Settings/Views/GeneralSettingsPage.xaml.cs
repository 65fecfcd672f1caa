namespace Lantedor.Mobile.Application.Pages.Settings.Views;

using System.CodeDom.Compiler;

using Lantedor.Mobile.Application.Pages.Settings.ViewModels;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Cells;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

/// <summary>
/// Settings page for the general settings section
/// </summary>
[XamlFilePath("Pages/Settings/GeneralSettingsPage.xaml")]
public partial class GeneralSettingsPage : ContentPage
{
    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private ExtendedTableView _settingsTable;
    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private TableSection _GeneralSection;
    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private NavigationCell _homePageCell;

    /// <summary>
    /// ctor
    /// </summary>
    public GeneralSettingsPage()
    {
        this.InitializeComponent();
        Device.BeginInvokeOnMainThread(this.HideOfflineOptions);
    }

    private void HideOfflineOptions()
    {
        if (this.BindingContext is GeneralSettingsPageViewModel viewModel)
        {
            if (viewModel.Offline)
            {
                var index = _settingsTable.Root.IndexOf(_GeneralSection);
                _settingsTable.Root[index].Remove(_homePageCell);
            }
        }
    }
}
