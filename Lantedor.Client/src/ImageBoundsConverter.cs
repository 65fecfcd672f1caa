/*
 * Lets the TypeConverter attribute on ImageBounds build an instance from four comma-separated
 * numbers.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lantedor.Client;

internal sealed class ImageBoundsConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // Any value that is not a string, null included, throws NotSupportedException.
        if (value is not string geoString)
        {
            throw new NotSupportedException("Empty string");
        }

        var arr = geoString.Split(',');
        // The string must split into exactly four parts, passed as north, west, south and east to
        // the constructor that calls Initialize.
        if (arr.Length != 4)
        {
            throw new FormatException();
        }
        // The invariant culture makes '.' the decimal point; a part that is not a number makes
        // double.Parse throw.
        return new ImageBounds(double.Parse(arr[0], CultureInfo.InvariantCulture), double.Parse(arr[1], CultureInfo.InvariantCulture), double.Parse(arr[2], CultureInfo.InvariantCulture), double.Parse(arr[3], CultureInfo.InvariantCulture));
    }
}
