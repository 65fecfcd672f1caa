using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;

namespace Lantedor.Mobile.General.PersistentSettings;

/// <summary>
/// The general preferences of the user, kept on the device. The Enforced flags tell that a device
/// management profile imposes the value; they are set at each start and not stored.
/// </summary>
public sealed class GeneralPersistentSettings : PersistentSettingsBase, IGeneralPersistentSettings
{
    /// <summary>
    /// Keys of the stored values. Changing one leaves the old value unread.
    /// </summary>
    private const string DistanceUnitKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A01}";
    private const string MaxCamerasPerPageKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A02}";
    private const string AllowCellularDataKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A03}";
    private const string IsDarkModeKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A04}";
    private const string MapGeolocationModeKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A05}";
    private const string AreaViewShowOfflineEntitiesKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A06}";
    private const string FavoritesShowOfflineEntitiesKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A07}";
    private const string AreaViewEntityTypesFilterKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A08}";
    private const string AreaViewSkipDrawerForCamerasKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A09}";
    private const string ShowActiveAlarmsOnlyKey = "{6B1E3C2A-1F6D-4B0E-9A53-2C7D8E4F5A0A}";

    /// <summary>
    /// Cameras shown together on one page when nothing was chosen; the user picks 1 to 8.
    /// </summary>
    internal const int DefaultMaxCamerasPerPage = 4;

    public GeneralPersistentSettings(IPersistentStorageService persistentStorageService)
        : base(persistentStorageService)
    {
    }

    public bool DistanceUnitEnforced { get; set; }

    public DistanceUnits DistanceUnit
    {
        get => ReadSetting(DistanceUnitKey, default(DistanceUnits));
        set => WriteSetting(DistanceUnitKey, value);
    }

    public bool MaxCamerasPerPageEnforced { get; set; }

    public int MaxCamerasPerPage
    {
        get
        {
            var value = ReadSetting(MaxCamerasPerPageKey, DefaultMaxCamerasPerPage);
            return value is >= 1 and <= 8 ? value : DefaultMaxCamerasPerPage;
        }
        set => WriteSetting(MaxCamerasPerPageKey, value);
    }

    public bool AllowCellularDataEnforced { get; set; }

    public bool AllowCellularData
    {
        get => ReadSetting(AllowCellularDataKey, true);
        set => WriteSetting(AllowCellularDataKey, value);
    }

    public bool IsDarkMode
    {
        get => ReadSetting(IsDarkModeKey, false);
        set => WriteSetting(IsDarkModeKey, value);
    }

    public GeolocationMode MapGeolocationMode
    {
        get => ReadSetting(MapGeolocationModeKey, GeolocationMode.None);
        set => WriteSetting(MapGeolocationModeKey, value);
    }

    public bool AreaViewShowOfflineEntities
    {
        get => ReadSetting(AreaViewShowOfflineEntitiesKey, true);
        set => WriteSetting(AreaViewShowOfflineEntitiesKey, value);
    }

    public bool FavoritesShowOfflineEntities
    {
        get => ReadSetting(FavoritesShowOfflineEntitiesKey, true);
        set => WriteSetting(FavoritesShowOfflineEntitiesKey, value);
    }

    /// <summary>
    /// Null until the user filters the area view, meaning every type is shown.
    /// </summary>
    public ISet<string> AreaViewEntityTypesFilter
    {
        get
        {
            var types = ReadSetting<List<string>>(AreaViewEntityTypesFilterKey, null);
            return types == null ? null : new HashSet<string>(types);
        }
        set => WriteSetting(AreaViewEntityTypesFilterKey, value?.ToList());
    }

    public bool AreaViewSkipDrawerForCameras
    {
        get => ReadSetting(AreaViewSkipDrawerForCamerasKey, false);
        set => WriteSetting(AreaViewSkipDrawerForCamerasKey, value);
    }

    public bool ShowActiveAlarmsOnly
    {
        get => ReadSetting(ShowActiveAlarmsOnlyKey, true);
        set => WriteSetting(ShowActiveAlarmsOnlyKey, value);
    }
}
