/*
 * Maps a visitor access status to a theme transition color. "Inactive" gives the activate color,
 * and "Expired" or "Active" gives the deactivate color. Any other status, including null, gives
 * the neutral color.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.AccessControl.Converters;

/// <summary>
/// Converter from visitor access status to color.
/// </summary>
public sealed class VisitorAccessStatusTransitionToColorConverter : ValueConverter<string, Color>
{
    /// <inheritdoc />
    public override Color Convert(string value)
    {
        return value switch
        {
            "Inactive" => ThemeService.GetColor("AccessStatusTransitionActivate"),
            "Expired" or "Active" => ThemeService.GetColor("AccessStatusTransitionDeactivate"),
            _ => ThemeService.GetColor("AccessStatusTransitionNeutral"),
        };
    }
}
