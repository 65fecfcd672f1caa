// Stands in for the phone and MAUI's Android platform: the remote configuration the phone fetches.
using Lantedor.Mobile.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The remote configuration can't be fetched here: the keys of the host's settings file (--config,
/// a JSON object of key: value) have their values; without it no key has a value.
/// </summary>
public sealed class HostCloudConfigService : ICloudConfigService
{
    private readonly JObject _config = File == null ? new JObject() : JObject.Parse(System.IO.File.ReadAllText(File));

    /// <summary>
    /// Gets or sets the host's settings file, or null when none is given.
    /// </summary>
    public static string File { get; set; }

    public bool TryGetConfig<T>(string key, out T value)
    {
        value = default;
        if (_config[key] is not { } token)
        {
            return false;
        }

        try
        {
            value = token.ToObject<T>();
            return value != null;
        }
        catch (Exception ex) when (ex is JsonException or FormatException or InvalidCastException)
        {
            return false;
        }
    }
}
