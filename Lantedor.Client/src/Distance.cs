using System;
using System.Globalization;

namespace Lantedor.Client;

/// <summary>
/// A length in a given <see cref="DistanceUnit"/>. Distances in different units compare by their
/// length, so 1 km is greater than 999 m.
/// </summary>
public readonly struct Distance : IComparable<Distance>, IFormattable
{
    /// <summary>
    /// The average radius of the Earth, 6371 km.
    /// </summary>
    public static readonly Distance EarthsAverageRadius = new Distance(6371000, DistanceUnit.Meters);

    public Distance(double value, DistanceUnit units)
    {
        Value = value;
        Units = units;
    }

    /// <summary>
    /// The numeric value, in <see cref="Units"/>.
    /// </summary>
    public double Value { get; }

    public DistanceUnit Units { get; }

    public Distance ToMeters() => ToUnits(DistanceUnit.Meters);

    public Distance ToKilometers() => ToUnits(DistanceUnit.Kilometers);

    public Distance ToFeet() => ToUnits(DistanceUnit.Feet);

    public Distance ToStatuteMiles() => ToUnits(DistanceUnit.StatuteMiles);

    /// <summary>
    /// The same length expressed in another unit.
    /// </summary>
    public Distance ToUnits(DistanceUnit units)
    {
        if (units == Units)
        {
            return this;
        }

        return new Distance(Value * MetersPer(Units) / MetersPer(units), units);
    }

    public bool IsLessThanOrEqualTo(Distance other) => CompareTo(other) <= 0;

    public int CompareTo(Distance other) => Value.CompareTo(other.ToUnits(Units).Value);

    /// <summary>
    /// Reads a number optionally followed by a unit ("0.5 mi", "800 m", "2km"). A number alone is
    /// taken as meters. Numbers use the invariant culture.
    /// </summary>
    public static bool TryParse(string text, out Distance distance)
    {
        distance = default;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        text = text.Trim();
        int end = 0;
        while (end < text.Length && (char.IsDigit(text[end]) || text[end] is '.' or '-' or '+' or 'e' or 'E'))
        {
            end++;
        }

        if (!double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
        {
            return false;
        }

        string unitText = text.Substring(end).Trim();
        DistanceUnit units = DistanceUnit.Meters;
        if (unitText.Length > 0 && !TryParseUnit(unitText, out units))
        {
            return false;
        }

        distance = new Distance(value, units);
        return true;
    }

    public override string ToString() => ToString("U", CultureInfo.CurrentCulture);

    /// <summary>
    /// "U" (or no format) gives the value rounded to two decimals followed by the unit symbol, e.g.
    /// "1.5 km". Any other format is applied to the value, and the unit symbol follows.
    /// </summary>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        string valueFormat = string.IsNullOrEmpty(format) || format == "U" ? "0.##" : format;
        return $"{Value.ToString(valueFormat, formatProvider)} {Symbol(Units)}";
    }

    private static double MetersPer(DistanceUnit units) => units switch
    {
        DistanceUnit.Kilometers => 1000,
        DistanceUnit.Meters => 1,
        DistanceUnit.Centimeters => 0.01,
        DistanceUnit.NauticalMiles => 1852,
        DistanceUnit.StatuteMiles => 1609.344,
        DistanceUnit.Feet => 0.3048,
        DistanceUnit.Inches => 0.0254,
        _ => throw new ArgumentOutOfRangeException(nameof(units), units, null)
    };

    private static string Symbol(DistanceUnit units) => units switch
    {
        DistanceUnit.Kilometers => "km",
        DistanceUnit.Meters => "m",
        DistanceUnit.Centimeters => "cm",
        DistanceUnit.NauticalMiles => "nmi",
        DistanceUnit.StatuteMiles => "mi",
        DistanceUnit.Feet => "ft",
        DistanceUnit.Inches => "in",
        _ => units.ToString()
    };

    private static bool TryParseUnit(string text, out DistanceUnit units)
    {
        switch (text.ToLowerInvariant())
        {
            case "km": case "kilometer": case "kilometers": case "kilometre": case "kilometres":
                units = DistanceUnit.Kilometers; return true;
            case "m": case "meter": case "meters": case "metre": case "metres":
                units = DistanceUnit.Meters; return true;
            case "cm": case "centimeter": case "centimeters": case "centimetre": case "centimetres":
                units = DistanceUnit.Centimeters; return true;
            case "nmi": case "nm": case "nauticalmile": case "nauticalmiles":
                units = DistanceUnit.NauticalMiles; return true;
            case "mi": case "mile": case "miles": case "statutemile": case "statutemiles":
                units = DistanceUnit.StatuteMiles; return true;
            case "ft": case "foot": case "feet":
                units = DistanceUnit.Feet; return true;
            case "in": case "inch": case "inches":
                units = DistanceUnit.Inches; return true;
            default:
                units = DistanceUnit.Meters; return false;
        }
    }
}
