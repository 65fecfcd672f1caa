/*
 * Names three LPR unit kinds as identifier-equal string constants and lists them in Values, with
 * None first.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class LprUnitType {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Mobile,
            Fixed,
    };

    public const string None = "None";
    public const string Mobile = "Mobile";
    public const string Fixed = "Fixed";
}
