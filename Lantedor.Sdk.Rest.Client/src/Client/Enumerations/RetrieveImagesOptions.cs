/*
 * Names three image retrieval options, None, Thumbnail and FullSize, as identifier-equal string
 * constants and lists them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class RetrieveImagesOptions {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Thumbnail,
            FullSize,
    };

    public const string None = "None";
    public const string Thumbnail = "Thumbnail";
    public const string FullSize = "FullSize";
}
