/*
 * Converts text to a nullable int and back; null, empty or unparsable text and a null number all
 * give null.
 */
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.Sipelia.Converters
{
    internal class StringToIntConverter : ValueConverter<string, int?>
    {
        public override int? Convert(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // E.g. "42" gives 42, while "4.2" or a number beyond int range fails the parse and
            // gives null.
            if (int.TryParse(value, out int result))
            {
                return result;
            }

            return null;
        }

        public override string ConvertBack(int? value)
        {
            if (!value.HasValue)
            {
                return null;
            }

            return value.ToString();
        }
    }
}
