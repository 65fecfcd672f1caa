/*
 * Returns whether a bound string is longer than the integer given as the converter parameter.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Converters;

public sealed class StringLengthGreaterThanConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string strValue && parameter != null)
        {
            if (int.TryParse(parameter.ToString(), out var maxLength))
            {
                // The comparison is strict: "abcde" with parameter "4" gives true, and with "5"
                // gives false.
                return strValue.Length > maxLength;
            }

        }

        // A non-string value, a null parameter or a parameter that does not parse as an int all
        // give false.
        return false;
    }
}
