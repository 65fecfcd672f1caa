/*
 * Names the two clause combining modes, And and Or, as identifier-equal string constants and lists
 * them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class QueryClauseComparisonMode {
    public static List<string> Values { get; private set; } = new List<string> { 
            And,
            Or,
    };

    public const string And = "And";
    public const string Or = "Or";
}
