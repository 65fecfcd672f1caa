/*
 * Converts a plate report type to and from the localized hit and read labels, using the same
 * resource keys in both directions.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public sealed class PlateReportTypesToStringConverter : ValueConverter<PlateReportType, string>
    {
        public override string Convert(PlateReportType value)
        {
            switch(value)
            {
                case PlateReportType.Hit:
                    return ResourcesProvider.GetString("STE_LABEL_HIT");
                case PlateReportType.Read:
                    return ResourcesProvider.GetString("STE_LABEL_READ");
            }

            // Any value other than Hit or Read converts to an empty string.
            return string.Empty;
        }

        public override PlateReportType ConvertBack(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (value == ResourcesProvider.GetString("STE_LABEL_HIT"))
                {
                    return PlateReportType.Hit;
                }
                else if (value == ResourcesProvider.GetString("STE_LABEL_READ"))
                {
                    return PlateReportType.Read;
                }
            }
            // Null, empty or unrecognized text falls back to Hit, so ConvertBack never fails.
            return PlateReportType.Hit;
        }
    }
}
