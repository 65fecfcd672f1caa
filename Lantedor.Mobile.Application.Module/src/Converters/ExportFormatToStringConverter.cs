/*
 * Maps ExportFormat values to display strings and back. The enum's default value uses the
 * localized plaintext resource string, and every other value uses its enum name. ConvertBack
 * reverses both paths.
 */
using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Converters;

public class ExportFormatToStringConverter : ValueConverter<ExportFormat, string>
{
    public override string Convert(ExportFormat value)
    {
        return value switch
        {
            default(ExportFormat) => ResourcesProvider.GetString("STR_EXPORT_FORMAT_PLAINTEXT"),
            _ => value.ToString(),
        };
    }

    public override ExportFormat ConvertBack(string value)
    {
        if (value == ResourcesProvider.GetString("STR_EXPORT_FORMAT_PLAINTEXT"))
        {
            return default;
        }

        // A string that is neither the localized plaintext label nor accepted by Enum.TryParse
        // throws InvalidCastException.
        return Enum.TryParse(value, out ExportFormat exportFormat) ? exportFormat : throw new InvalidCastException($"Unable to cast {value} to enum {nameof(ExportFormat)}");
    }
}
