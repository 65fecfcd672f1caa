/*
 * Persistent, change-notifying general settings. The distance unit, maximum cameras per page and
 * cellular data each pair with an Enforced flag. Alongside these are dark mode, map geolocation
 * mode, offline-entity visibility for area view and favorites, an area view entity type filter
 * set, a camera drawer skip and an active-alarms-only option.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Services;
using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Services.PersistentSettings;
public interface IGeneralPersistentSettings : IPersistentSettings, INotifyPropertyChanged
{
    bool DistanceUnitEnforced { get; set; }

    DistanceUnits DistanceUnit { get; set; }

    bool MaxCamerasPerPageEnforced { get; set; }

    int MaxCamerasPerPage { get; set; }

    bool AllowCellularDataEnforced { get; set; }

    bool AllowCellularData { get; set; }

    bool IsDarkMode { get; set; }

    GeolocationMode MapGeolocationMode { get; set; }

    bool AreaViewShowOfflineEntities { get; set; }

    bool FavoritesShowOfflineEntities { get; set; }

    ISet<string> AreaViewEntityTypesFilter { get; set; }

    bool AreaViewSkipDrawerForCameras { get; set; }

    bool ShowActiveAlarmsOnly { get; set; }
}
