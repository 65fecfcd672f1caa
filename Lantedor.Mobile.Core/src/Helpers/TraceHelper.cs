using System.Globalization;
using System.Runtime.InteropServices;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Core.Helpers
{
    /// <summary>
    /// Describes the device, its screen and the application's diagnostic tracer for the diagnostics
    /// pages and the exported insights, as name and value pairs. A part the platform doesn't
    /// describe is left out.
    /// </summary>
    public static class TraceHelper
    {
        /// <summary>
        /// Gets the operating system, the runtime and the regional settings of the device; with
        /// <paramref name="includeApplicationInfo"/> also the application's package and version,
        /// with <paramref name="includeDeviceName"/> also the name the user gave the device.
        /// </summary>
        public static Dictionary<string, string> GetCommonDeviceInfo(bool includeApplicationInfo = false, bool includeDeviceName = false)
        {
            var info = new Dictionary<string, string>();
            if (TryResolve<IDeviceInfoService>() is { } deviceInfo)
            {
                info["Operating system"] = deviceInfo.DeviceOS.ToString();
                info["Operating system version"] = deviceInfo.OSVersion?.ToString() ?? string.Empty;
                if (includeDeviceName)
                {
                    info["Device name"] = deviceInfo.Name ?? string.Empty;
                }
            }

            if (includeApplicationInfo && TryResolve<IAppInfoService>() is { } appInfo)
            {
                info["Application package"] = appInfo.PackageName ?? string.Empty;
                info["Application version"] = appInfo.AppVersionString ?? string.Empty;
            }

            info["Runtime"] = RuntimeInformation.FrameworkDescription;
            info["Processor architecture"] = RuntimeInformation.ProcessArchitecture.ToString();
            info["Processor count"] = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);
            info["Language"] = CultureInfo.CurrentUICulture.Name;
            info["Regional format"] = CultureInfo.CurrentCulture.Name;
            info["Time zone"] = TimeZoneInfo.Local.Id;
            return info;
        }

        /// <summary>
        /// Gets the size, density, orientation and refresh rate of the device's screen.
        /// </summary>
        public static Dictionary<string, string> GetDeviceDisplayInfo()
        {
            var info = new Dictionary<string, string>();
            if (TryResolve<IDeviceDisplayInfoService>() is not { } displayInfoService)
            {
                return info;
            }

            try
            {
                var display = displayInfoService.CurrentDisplayInfo;
                info["Screen width (pixels)"] = display.Width.ToString(CultureInfo.InvariantCulture);
                info["Screen height (pixels)"] = display.Height.ToString(CultureInfo.InvariantCulture);
                info["Screen density"] = display.Density.ToString(CultureInfo.InvariantCulture);
                info["Screen orientation"] = display.Orientation.ToString();
                info["Screen rotation"] = display.Rotation.ToString();
                info["Screen refresh rate"] = display.RefreshRate.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (exception is NotImplementedException or InvalidOperationException)
            {
                // A platform without a screen description gives none.
            }

            return info;
        }

        /// <summary>
        /// Gets the diagnostics the application's tracer keeps: how many, how many of each severity
        /// and when the last one was traced.
        /// </summary>
        public static Dictionary<string, string> GetAllTracerInfo()
        {
            var info = new Dictionary<string, string>();
            if ((Microsoft.Maui.Controls.Application.Current as IDiagnosticHost)?.DiagnosticTracer is not { } tracer)
            {
                return info;
            }

            var diagnostics = tracer.LastDiagnostics.ToList();
            info["Diagnostics kept"] = diagnostics.Count.ToString(CultureInfo.InvariantCulture);
            foreach (var group in diagnostics.GroupBy(diagnostic => diagnostic.LogSeverity ?? string.Empty).OrderBy(group => group.Key, StringComparer.Ordinal))
            {
                info[$"{group.Key} diagnostics"] = group.Count().ToString(CultureInfo.InvariantCulture);
            }

            if (diagnostics.Count > 0)
            {
                info["Last diagnostic (UTC)"] = diagnostics[^1].Timestamp.ToString("u", CultureInfo.InvariantCulture);
            }

            return info;
        }

        private static T TryResolve<T>() where T : class
        {
            try
            {
                return InstanceResolver.ContainerRegistry.IsRegistered(typeof(T)) ? InstanceResolver.Resolve<T>() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
