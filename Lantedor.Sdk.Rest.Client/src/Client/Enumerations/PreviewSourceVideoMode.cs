/*
 * Names four preview video source modes as identifier-equal string constants and lists them in
 * Values, with None first and StillFrames last.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PreviewSourceVideoMode {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Live,
            Playback,
            StillFrames,
    };

    public const string None = "None";
    public const string Live = "Live";
    public const string Playback = "Playback";
    public const string StillFrames = "StillFrames";
}
