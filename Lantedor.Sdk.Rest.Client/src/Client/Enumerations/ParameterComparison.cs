/*
 * Names ten comparison operators as string constants equal to their identifiers and lists them in
 * Values in declaration order. The class holds names only and no comparison logic, so Like, In,
 * NotIn and Regex mean whatever the code that reads the string does with them. Matching a received
 * name against Values is case-sensitive, so "equal" is not found while "Equal" is.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ParameterComparison {
    public static List<string> Values { get; private set; } = new List<string> { 
            GreaterThan,
            GreaterThanOrEqualTo,
            LessThan,
            LessThanOrEqualTo,
            Equal,
            NotEqual,
            Like,
            In,
            NotIn,
            Regex,
    };

    public const string GreaterThan = "GreaterThan";
    public const string GreaterThanOrEqualTo = "GreaterThanOrEqualTo";
    public const string LessThan = "LessThan";
    public const string LessThanOrEqualTo = "LessThanOrEqualTo";
    public const string Equal = "Equal";
    public const string NotEqual = "NotEqual";
    public const string Like = "Like";
    public const string In = "In";
    public const string NotIn = "NotIn";
    public const string Regex = "Regex";
}
