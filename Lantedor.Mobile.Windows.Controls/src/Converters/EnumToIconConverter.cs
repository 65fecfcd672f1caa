using System;
using System.Globalization;
using Lantedor.Client;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.UI;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Windows.Controls.Converters;

/// <summary>
/// Converts the name of an <see cref="Icons"/> value to its icon.
/// </summary>
public sealed class EnumToIconConverter : OneWayValueConverter
{
    ///<inheritdoc></inheritdoc>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        Icons icons;

        // Any value's ToString is parsed as an Icons name, and a numeric string also parses as a
        // member value. A null value does not parse.
        if (Enum.TryParse(value?.ToString(), out icons))
        {
            return icons.GetIcon();
        }

        // An unparsable name yields null, which leaves the bound icon empty.
        return null;
    }
}
