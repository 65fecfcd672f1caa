/*
 * Parses a string into a value of a runtime type chosen among int, double, bool, TimeSpan, Guid,
 * DateTime and enums, and returns the boxed value through the out parameter. Each supported type
 * is tried with its own TryParse. A matching type whose text fails to parse falls through to the
 * shared failure path.
 */
using System;

namespace Lantedor.Client.Extensions;

public static class TypeExtensions
{
    public static bool TryParse(this Type typeToParseInto, string stringRepresentation, out object? parsedTypeAsObject)
    {
        // int, double, bool, TimeSpan, Guid, DateTime, enums
        if (typeToParseInto == typeof(int))
        {
            // if parsable
            if (int.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        // These parse overloads take no format provider, so the current culture decides decimal
        // separators here and date order for DateTime below.
        if (typeToParseInto == typeof(double))
        {
            // if parsable
            if (double.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        if (typeToParseInto == typeof(bool))
        {
            // if parsable
            if (bool.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        if (typeToParseInto == typeof(TimeSpan))
        {
            // if parsable
            if (TimeSpan.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        if (typeToParseInto == typeof(Guid))
        {
            // if parsable
            if (Guid.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        if (typeToParseInto == typeof(DateTime))
        {
            // if parsable
            if (DateTime.TryParse(stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        // Enum.TryParse accepts member names, comma-separated flag names and numeric strings,
        // matching names case-sensitively.
        if (typeToParseInto.IsEnum)
        {
            // if parsable
            if (Enum.TryParse(typeToParseInto, stringRepresentation, out var obj))
            {
                parsedTypeAsObject = obj;
                return true;
            }
        }

        // Reached both for unsupported types and for failed parses; the out value is then null.
        parsedTypeAsObject = default!;
        return false;
    }
}
