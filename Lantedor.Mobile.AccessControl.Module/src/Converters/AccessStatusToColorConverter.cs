/*
 * Looks up the theme colour for an access status name. The string is compared with AccessStatus
 * member names, and the colour is read from ThemeService under a key made of "AccessStatus"
 * followed by the status name.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AccessControl.Converters
{
    /// <summary>
    /// Maps a status name to its theme colour; any unknown, empty or null status gets the Expired
    /// colour.
    /// </summary>
    public class AccessStatusToColorConverter : ValueConverter<string, Color>
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "active" takes the default arm and shows the
        /// Expired colour.
        /// </summary>
        public override Color Convert(string value) => value switch
        {
            nameof(AccessStatus.Active) => ThemeService.GetColor("AccessStatusActive"),
            nameof(AccessStatus.Inactive) => ThemeService.GetColor("AccessStatusInactive"),
            nameof(AccessStatus.Lost) => ThemeService.GetColor("AccessStatusLost"),
            nameof(AccessStatus.Stolen) => ThemeService.GetColor("AccessStatusStolen"),
            nameof(AccessStatus.Expired) => ThemeService.GetColor("AccessStatusExpired"),
            nameof(AccessStatus.Requested) => ThemeService.GetColor("AccessStatusRequested"),
            _ => ThemeService.GetColor("AccessStatusExpired"),
        };
    }
}
