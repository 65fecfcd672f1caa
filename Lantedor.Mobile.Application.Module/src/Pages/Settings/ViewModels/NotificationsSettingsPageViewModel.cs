/*
 * Exposes three notification switches, for alarms, gunshots and in-app notifications. Each one
 * passes straight through to the matching application persistent setting.
 */
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Which notifications the user wants: alarms, gunshots and in-app notifications. Each switch is
/// read from and written to the application settings directly.
/// </summary>
public sealed class NotificationsSettingsPageViewModel : PageViewModelBase
{
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;

    public NotificationsSettingsPageViewModel(
        INavigationService navigationService,
        IApplicationPersistentSettings applicationPersistentSettings,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _applicationPersistentSettings = applicationPersistentSettings;
        Title = ResourcesProvider.GetString("Str_Notifications");
    }

    public bool NotifyAlarms
    {
        get => _applicationPersistentSettings.NotifyAlarms;
        // The setting is written first, then change is raised for this property, even when the
        // value did not change. This view model does not listen to the settings object, so a value
        // changed elsewhere shows only when the binding reads it again.
        set
        {
            _applicationPersistentSettings.NotifyAlarms = value;
            RaisePropertyChanged();
        }
    }

    public bool NotifyGunshots
    {
        get => _applicationPersistentSettings.NotifyGunshots;
        set
        {
            // Same write-then-notify order as NotifyAlarms.
            _applicationPersistentSettings.NotifyGunshots = value;
            RaisePropertyChanged();
        }
    }

    public bool NotifyInApp
    {
        get => _applicationPersistentSettings.NotifyInApp;
        set
        {
            // Same write-then-notify order as NotifyAlarms.
            _applicationPersistentSettings.NotifyInApp = value;
            RaisePropertyChanged();
        }
    }
}
