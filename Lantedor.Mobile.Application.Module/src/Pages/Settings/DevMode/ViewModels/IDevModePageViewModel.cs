/*
 * Exposes the developer mode page's setting items, its title and a command that resets all
 * settings to their defaults.
 */
using System.Windows.Input;
using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels;

public interface IDevModePageViewModel
{
    ObservableRangeCollection<DevSettingItem> DevSettingItems { get; }

    ICommand ResetAllToDefaultCommand { get; }

    string Title { get; set; }
}
