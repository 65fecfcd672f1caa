/*
 * Names six map synchronization states as identifier-equal string constants and lists them in
 * Values, running from None and Pending through the two generating steps to Completed, with Error
 * last.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class MapSynchronizationStatus {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Pending,
            GeneratingThumbnail,
            GeneratingTiles,
            Completed,
            Error,
    };

    public const string None = "None";
    public const string Pending = "Pending";
    public const string GeneratingThumbnail = "GeneratingThumbnail";
    public const string GeneratingTiles = "GeneratingTiles";
    public const string Completed = "Completed";
    public const string Error = "Error";
}
