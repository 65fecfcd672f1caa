/*
 * Builds the result label of a plate read from localized strings: either the no-plate text alone,
 * or an optional hit text followed by exactly one permit status text, joined with " - ".
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Converts a <see cref="ParkingInfoModel" /> instance into a <see cref="string" /> representation of the read validity.
    /// </summary>
    public sealed class PlateReadResultModelToPermitTextConverter : ValueConverter<ParkingInfoModel?, string?>
    {
        private const string Delimiter = " - ";

        /// <inheritdoc />
        public override string Convert(ParkingInfoModel? value)
        {
            if (value is null)
            {
                return string.Empty;
            }

            // A blank or "-" plate returns only the no-plate text and skips the hit and permit
            // checks.
            if (string.IsNullOrWhiteSpace(value.ReadInfo.PlateNumber) || value.ReadInfo.PlateNumber == "-")
            {
                return GetStringResource("STE_LABEL_READRESULT_NOPLATE");
            }
            var messages = new List<string>();

            // Example: a hit with NoPermit gives the hit text, then " - ", then the no-permit
            // text; with no hits only the permit text remains.
            if (value.HotlistsMatches.Any())
            {
                messages.Add(GetStringResource("STE_LABEL_READRESULT_HIT"));
            }

            switch (value.PermitInfo.ValidationStatus)
            {
                case ValidationStatus.NoPermit:
                    messages.Add(GetStringResource("STE_LABEL_READRESULT_NOPERMIT"));
                    break;
                case ValidationStatus.NoValidation:
                    messages.Add(GetStringResource("STE_LABEL_READRESULT_NOVALIDATION"));
                    break;
                // Every other status is reported as valid.
                default:
                    messages.Add(GetStringResource("STE_LABEL_READRESULT_VALID"));
                    break;
            }
            return string.Join(Delimiter, messages);
        }

        /// <summary>
        /// Resolves a localized text by its key through ResourcesProvider.
        /// </summary>
        private string GetStringResource(string key)
        {
            return ResourcesProvider.GetString(key);
        }
    }
}
