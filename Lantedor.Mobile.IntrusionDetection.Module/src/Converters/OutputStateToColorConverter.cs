/*
 * Maps an output device state to a theme color: Active and Off each have their own color, every
 * other state uses the unavailable color, and a value that is not an OutputStateId gets the
 * foreground color.
 */
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts output device state to color.
/// </summary>
public sealed class OutputStateToColorConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is OutputStateId outputState
            ? outputState switch
            {
                OutputStateId.Active => ThemeService.GetColor("Active"),
                OutputStateId.Off => ThemeService.GetColor("Normal"),
                _ => ThemeService.GetColor("Unavailable")
            }
            : ThemeService.GetColor("ForegroundColor");
    }
}
