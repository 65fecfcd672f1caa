/*
 * Lets the TypeConverter attribute on GeoBounds build an instance from a string of four
 * comma-separated numbers.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lantedor.Client;

internal sealed class GeoBoundsConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value is not string geoString)
        {
            throw new NotSupportedException("Empty string");
        }

        // The string must split into exactly four parts, read as north, west, south and east. For
        // example, "10,-5,0,5" gives north 10, west -5, south 0 and east 5.
        var arr = geoString.Split(',');
        if (arr.Length != 4)
        {
            throw new FormatException();
        }

        // Parsing with the invariant culture makes '.' the decimal point, since ',' already
        // separates the fields.
        return new GeoBounds(double.Parse(arr[0], CultureInfo.InvariantCulture), double.Parse(arr[1], CultureInfo.InvariantCulture), double.Parse(arr[2], CultureInfo.InvariantCulture), double.Parse(arr[3], CultureInfo.InvariantCulture));
    }
}
