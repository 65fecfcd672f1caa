/*
 * Names two reactivation threshold kinds, PerSource and Global, as identifier-equal string
 * constants and lists them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ReactivationThresholdType {
    public static List<string> Values { get; private set; } = new List<string> { 
            PerSource,
            Global,
    };

    public const string PerSource = "PerSource";
    public const string Global = "Global";
}
