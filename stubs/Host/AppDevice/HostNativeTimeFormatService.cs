// Stands in for the phone and MAUI's Android platform: the phone's 12/24-hour clock setting.
using System.Globalization;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The clock is 24-hour when the current culture's short time has no AM/PM designator.
/// </summary>
public sealed class HostNativeTimeFormatService : INativeTimeFormatService
{
    public bool CheckIs24TimeFormat() => !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains('t');
}
