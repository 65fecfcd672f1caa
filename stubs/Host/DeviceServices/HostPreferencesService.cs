// Stands in for the phone and MAUI's Android platform: the app's preferences.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Keeps the preferences in the app's persistent storage, as the phone keeps both in its shared
/// preferences: clearing the preferences clears the saved settings too.
/// </summary>
public sealed class HostPreferencesService(IPersistentStorageService persistentStorageService) : IPreferencesService
{
    public T Get<T>(string key, T defaultValue) => persistentStorageService.ReadSetting(key, defaultValue);

    public void Set<T>(string key, T value) => persistentStorageService.WriteSetting(key, value);

    public void Clear() => persistentStorageService.Clear();
}
