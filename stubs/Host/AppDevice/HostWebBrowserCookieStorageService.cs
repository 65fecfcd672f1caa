// Stands in for the phone and MAUI's Android platform: the browser's cookie store the Horizon sign-in leaves cookies in.
using Lantedor.Workspace.Services.Horizon;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The phone stand-in's browser keeps no cookies, so clearing them only says so.
/// </summary>
public sealed class HostWebBrowserCookieStorageService(TextWriter output) : IHorizonWebBrowserCookieStorageService
{
    public void ClearCookies() => output.WriteLine("[browser] cookies cleared");
}
