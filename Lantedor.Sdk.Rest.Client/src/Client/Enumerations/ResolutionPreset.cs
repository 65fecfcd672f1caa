/*
 * Names four resolution presets, Default, Low, SD and HD, as identifier-equal string constants and
 * lists them in Values, with Default first.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ResolutionPreset {
    public static List<string> Values { get; private set; } = new List<string> { 
            Default,
            Low,
            SD,
            HD,
    };

    public const string Default = "Default";
    public const string Low = "Low";
    public const string SD = "SD";
    public const string HD = "HD";
}
