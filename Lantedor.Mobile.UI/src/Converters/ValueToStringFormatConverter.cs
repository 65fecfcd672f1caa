/*
 * Builds a display string from a resource key, a flag saying that resource text is itself a
 * format, and an optional explicit format. The flag is checked first, then StringFormat, then the
 * plain resource. A null bound value is formatted as an empty string.
 */
using System;
using System.Globalization;
using System.Text;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters;

public sealed class ValueToStringFormatConverter : OneWayValueConverter
{
    public string BodyResource { get; set; }
    public bool BodyIsStringFormat { get; set; }
    public string StringFormat { get; set; }

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (BodyIsStringFormat)
        {
            if (string.IsNullOrEmpty(BodyResource))
            {
                return null;
            }
            else
            {
                // The resource text is the format and the bound value fills {0}.
                return string.Format(Lantedor.Resources.ResourcesProvider.GetString(BodyResource, false), value ?? "");
            }
        }
        else if (!string.IsNullOrEmpty(StringFormat))
        {
            if (string.IsNullOrEmpty(BodyResource))
            {
                return string.Format(StringFormat, value ?? "");
            }
            else
            {
                // The resource text fills {0} and the value fills {1}. For example, "{0}: {1}"
                // with resource text "Name" and value "Ann" gives "Name: Ann".
                return string.Format(StringFormat, Lantedor.Resources.ResourcesProvider.GetString(BodyResource, false), value ?? "");
            }
        }
        else if (string.IsNullOrEmpty(BodyResource))
        {
            // With no flag, no format and no key, there is nothing to show.
            return null;
        }
        else
        {
            return Lantedor.Resources.ResourcesProvider.GetString(BodyResource, false);
        }
    }
}
