/*
 * Converts a bool to the localized on/off label and back, looking up the same two resource keys in
 * both directions so a converted label round-trips for the current language.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Converters
{
    /// <summary>
    /// Value Converter to transform on/off to string
    /// </summary>
    public sealed class BoolToOnOffStringConverter: ValueConverter<bool, string>
    {
        /// <inheritdoc />
        public override string Convert(bool value)
        {
            var resource =  value ? "STE_LABEL_ON" : "STE_LABEL_OFF";
            return Resources.ResourcesProvider.GetString(resource);
        }

        /// <inheritdoc />
        public override bool ConvertBack(string value)
        {
            // Matching uses exact, case-sensitive equality against the localized labels; null,
            // empty or unmatched text falls through to false, so unknown input reads as off.
            if (!string.IsNullOrEmpty(value))
            {
                if (value == Resources.ResourcesProvider.GetString("STE_LABEL_ON"))
                {
                    return true;
                }

                if (value == Resources.ResourcesProvider.GetString("STE_LABEL_OFF"))
                {
                    return false;
                }
            }

            return false;
        }
    }
}
