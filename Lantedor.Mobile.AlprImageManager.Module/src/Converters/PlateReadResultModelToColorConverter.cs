/*
 * Picks the color of a plate read from its model by checking, in order, for no model, no readable
 * plate, any hotlist hit, then the permit validation status; the first match wins, so a hit
 * overrides a missing permit.
 */
using System.Linq;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Converts a <see cref="ParkingInfoModel" /> instance into a valid a <see cref="Color" />.
    /// </summary>
    public sealed class PlateReadResultModelToColorConverter : ValueConverter<ParkingInfoModel?, Color?>
    {
        /// <inheritdoc />
        public override Color Convert(ParkingInfoModel? value)
        {
            if (value is null)
            {
                return Colors.White;
            }

            // A blank plate or the "-" placeholder counts as no plate, and this check comes before
            // hits, so a plate-less read never shows as a hit.
            if (string.IsNullOrWhiteSpace(value.ReadInfo.PlateNumber) || value.ReadInfo.PlateNumber == "-")
            {
                return ThemeService.GetColor("ReadNoPlateColor");
            }

            if (value.HotlistsMatches is not null && value.HotlistsMatches.Any())
            {
                return ThemeService.GetColor("ReadHitColor");
            }

            // Any status other than NoPermit and NoValidation falls through to the valid color.
            return value.PermitInfo.ValidationStatus switch
            {
                ValidationStatus.NoPermit => ThemeService.GetColor("ReadNoPermitColor"),
                ValidationStatus.NoValidation => ThemeService.GetColor("ReadNoPermitValidationColor"),
                _ => ThemeService.GetColor("ReadValidColor")
            };
        }
    }
}
