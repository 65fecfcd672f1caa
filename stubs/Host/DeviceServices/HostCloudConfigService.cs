// Stands in for the phone and MAUI's Android platform: the remote configuration the phone fetches.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host fetches no remote configuration: no key has a value.
/// </summary>
public sealed class HostCloudConfigService : ICloudConfigService
{
    public bool TryGetConfig<T>(string key, out T value)
    {
        value = default;
        return false;
    }
}
