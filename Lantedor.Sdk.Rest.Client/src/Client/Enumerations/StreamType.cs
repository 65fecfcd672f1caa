using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Kinds of stream a camera or encoder sends.
/// Values lists every subtype, used to filter entities of the type by subtype.
/// </summary>
public class StreamType {
    public static List<string> Values { get; private set; } = new List<string> {
            None,
            Video,
            Audio,
            Metadata,
    };

    public const string None = "None";
    public const string Video = "Video";
    public const string Audio = "Audio";
    public const string Metadata = "Metadata";
}
