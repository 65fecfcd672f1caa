// Stands in for the phone and MAUI's Android platform: the installed app's version and package.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Answers with MAUI's app information, which the host fills.
/// </summary>
public sealed class HostAppInfoService : IAppInfoService
{
    public string AppVersionString => AppInfo.Current.VersionString;

    public string PackageName => AppInfo.Current.PackageName;
}
