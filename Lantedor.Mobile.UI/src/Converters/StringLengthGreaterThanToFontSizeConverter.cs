/*
 * Chooses a font size for a bound string by comparing its length with the integer converter
 * parameter. Longer strings get ReducedFontSize and all others get DefaultFontSize. Both sizes are
 * settable and start from the platform's Small and Micro named sizes for a Label.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Device = Microsoft.Maui.Controls.Device;

namespace Lantedor.Mobile.UI.Converters;

public sealed class StringLengthGreaterThanToFontSizeConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string strValue && parameter != null)
        {
            if (int.TryParse(parameter.ToString(), out var maxLength))
            {
                // The comparison is strict: a 10-character string with parameter "10" keeps the
                // default size.
                return strValue.Length > maxLength ? ReducedFontSize : DefaultFontSize;
            }

        }

        // A non-string value or a missing or unparsable parameter falls back to the default size.
        return DefaultFontSize;
    }

    public double DefaultFontSize { get; set; } = Microsoft.Maui.Controls.Device.GetNamedSize(NamedSize.Small, typeof(Microsoft.Maui.Controls.Label));

    public double ReducedFontSize { get; set; } = Microsoft.Maui.Controls.Device.GetNamedSize(NamedSize.Micro, typeof(Microsoft.Maui.Controls.Label));
}
