/*
 * Converts Language values to their description strings, and back by scanning every Language value
 * for a matching description.
 */
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Converters;

public sealed class LanguageEnumToStringConverter : ValueConverter<Language, string>
{
    public override string Convert(Language value)
    {
        return value.ToDescriptionString();
    }

    public override Language ConvertBack(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            foreach (Language language in EnumExtensions.GetValues<Language>())
            {
                if (value == language.ToDescriptionString())
                {
                    return language;
                }
            }
        }

        // A null, empty or unmatched string falls back to default(Language).
        return default;
    }
}
