/*
 * Names three command kinds, None, Pattern and Preset, as identifier-equal string constants and
 * lists them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PatternPresetCommand {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Pattern,
            Preset,
    };

    public const string None = "None";
    public const string Pattern = "Pattern";
    public const string Preset = "Preset";
}
