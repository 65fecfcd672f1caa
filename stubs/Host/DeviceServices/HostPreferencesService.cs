// Stands in for the phone and MAUI's Android platform: the app's preferences.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Keeps the preferences through MAUI's preferences, which the host keeps in a file of its data
/// folder.
/// </summary>
public sealed class HostPreferencesService : IPreferencesService
{
    public T Get<T>(string key, T defaultValue) => Preferences.Default.Get(key, defaultValue);

    public void Set<T>(string key, T value) => Preferences.Default.Set(key, value);

    public void Clear() => Preferences.Default.Clear();
}
