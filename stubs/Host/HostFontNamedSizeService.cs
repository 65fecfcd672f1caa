// Stands in for the phone and MAUI's Android platform: the platform's named font sizes.
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Host;

/// <summary>
/// The named font sizes of Android, in device-independent units.
/// </summary>
public sealed class HostFontNamedSizeService : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Header => 14,
        NamedSize.Title => 24,
        NamedSize.Subtitle => 16,
        NamedSize.Caption => 12,
        _ => 14,
    };
}
