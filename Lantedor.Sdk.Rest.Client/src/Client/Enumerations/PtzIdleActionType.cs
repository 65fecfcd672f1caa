/*
 * Names four PTZ idle actions as identifier-equal string constants and lists them in Values with
 * None first. Preset and Pattern hold the same text as the like-named constants in
 * PatternPresetCommand.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PtzIdleActionType {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Preset,
            Pattern,
            PresetTour,
    };

    public const string None = "None";
    public const string Preset = "Preset";
    public const string Pattern = "Pattern";
    public const string PresetTour = "PresetTour";
}
