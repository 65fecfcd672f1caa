using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Client.Extensions;

/// <summary>
/// Extension methods for enums.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Get attribute value of enum.
    /// </summary>
    /// <typeparam name="T">type of attribute.</typeparam>
    /// <typeparam name="TExpected">desired type.</typeparam>
    /// <param name="enumeration">enumeration.</param>
    /// <param name="expression">selector where value is taken from.</param>
    /// <returns>value of attribute.</returns>
    public static TExpected GetAttributeValue<T, TExpected>(this Enum enumeration, Func<T, TExpected> expression)
        where T : Attribute
    {
        // Looks up the enum field by name. A value with no named field, such as an undefined
        // number, finds no member and yields null.
        T attribute = enumeration.GetType()
            .GetMember(enumeration.ToString())
            .FirstOrDefault(member => member.MemberType == System.Reflection.MemberTypes.Field)?
            .GetCustomAttributes(typeof(T), false)
            .Cast<T>()
            .SingleOrDefault();

        // Returns default(TExpected) when the attribute is absent. SingleOrDefault throws if the
        // attribute is applied more than once.
        return attribute == null ? default : expression(attribute);
    }

    /// <summary>
    /// Returns a list of all values in an enum.
    /// </summary>
    /// <typeparam name="T">Type of the enum.</typeparam>
    /// <returns>List of all enum values.</returns>
    public static IEnumerable<T> GetValues<T>()
    {
        // This cast throws unless T is an enum type.
        return (T[])Enum.GetValues(typeof(T));
    }
}
