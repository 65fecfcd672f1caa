using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services.SecureStorage;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// The device cookie a server gave to one user of one directory, as kept in secure storage.
/// </summary>
public sealed class DeviceCookieData
{
    public string DeviceCookie { get; set; }
}

/// <summary>
/// Keeps one device cookie per directory and user in secure storage; directory and user name are
/// compared without regard to case.
/// </summary>
internal sealed class DeviceCookieService : IDeviceCookieService
{
    private readonly ISecureStorageService<DeviceCookieData> _deviceCookieStorageService;

    public DeviceCookieService(ISecureStorageService<DeviceCookieData> deviceCookieStorageService)
    {
        _deviceCookieStorageService = deviceCookieStorageService;
    }

    /// <summary>
    /// An empty cookie removes the one stored for that user.
    /// </summary>
    public Task SetDeviceCookieAsync(string directory, string user, string deviceCookie)
    {
        var key = CreateKey(directory, user);
        return string.IsNullOrEmpty(deviceCookie)
            ? _deviceCookieStorageService.RemoveAsync(key)
            : _deviceCookieStorageService.SetAsync(key, new DeviceCookieData { DeviceCookie = deviceCookie });
    }

    /// <summary>
    /// Null when no cookie is stored for that user.
    /// </summary>
    public async Task<string> GetDeviceCookieAsync(string directory, string user)
    {
        var deviceCookieData = await _deviceCookieStorageService.GetAsync(CreateKey(directory, user));
        return deviceCookieData?.DeviceCookie;
    }

    private static string CreateKey(string directory, string user) => $"{directory}|{user}".ToUpperInvariant();
}
