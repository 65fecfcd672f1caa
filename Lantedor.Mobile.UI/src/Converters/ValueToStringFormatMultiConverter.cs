/*
 * Formats several bound values with a resource string whose key is the converter parameter. It
 * returns null when there are no values, when any value is null or an empty string, or when the
 * key is missing or empty. It also returns null when the lookup fails or yields empty text.
 */
using System;
using System.Globalization;
using System.Linq;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters;

public sealed class ValueToStringFormatMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var mask = parameter as string;
        if (mask is null || values?.Any() is not true || values.Any(v => v is null || v is string s && string.IsNullOrEmpty(s)))
            return null;

        if (string.IsNullOrEmpty(mask))
            return null;

        var value = string.Empty;
        // Lookup exceptions are swallowed, so value stays empty and the method returns null.
        try
        {
            value = ResourcesProvider.GetString(mask, false);
        }
        catch
        {
            // ignored
        }

        // The array is passed as the params argument, so values[0] fills {0}, values[1] fills {1},
        // and so on.
        return !string.IsNullOrEmpty(value) ? string.Format(value, values) : null;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Only one-way bindings are supported.
        throw new NotImplementedException();
    }
}
