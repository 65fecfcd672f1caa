/*
 * Builds the general settings page, sets the home page cell's platform state, then removes that
 * cell from the general section when the bound view model reports offline.
 */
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
public partial class GeneralSettingsPage : ContentPage
{
    /// <summary>
    /// ctor
    /// </summary>
    public GeneralSettingsPage()
    {
        this.InitializeComponent();
        SetHomePageCellPlatformState();
        // Queued to run later on the main thread; if the binding context is not a
        // GeneralSettingsPageViewModel by then, the cell stays.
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
