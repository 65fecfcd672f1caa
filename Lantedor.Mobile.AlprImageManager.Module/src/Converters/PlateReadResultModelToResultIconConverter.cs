using System.Linq;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Converts a <see cref="ParkingInfoModel" /> instance into a <see cref="ImageSource" /> representation of the read validity.
    /// </summary>
    public sealed class PlateReadResultModelToResultIconConverter : ValueConverter<ParkingInfoModel?, ImageSource?>
    {
        /// <inheritdoc />
        public override ImageSource Convert(ParkingInfoModel? value)
        {
            // A row's icon is converted once before the row is given its read.
            if (value is null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(value.ReadInfo.PlateNumber) || value.ReadInfo.PlateNumber == "-")
            {
                return GetImageSource("read_no_plate.png");
            }

            // A hit takes precedence over the permit status, as it does for the colour and text.
            if (value.HotlistsMatches.Any())
            {
                return GetImageSource("read_hit.png");
            }

            return value.PermitInfo.ValidationStatus switch
            {
                ValidationStatus.NoPermit => GetImageSource("read_no_permit.png"),
                ValidationStatus.NoValidation => GetImageSource("read_no_plate.png"),
                _ => GetImageSource("read_valid.png"),
            };
        }

        private ImageSource GetImageSource(string key)
        {
            return ResourcesProvider.GetImage(key);
        }
    }
}
