using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Kinds of schedule: a standard schedule covers set times, a twilight one follows dawn and dusk.
/// Values lists every subtype, used to filter entities of the type by subtype.
/// </summary>
public class ScheduleType {
    public static List<string> Values { get; private set; } = new List<string> {
            None,
            Standard,
            Twilight,
    };

    public const string None = "None";
    public const string Standard = "Standard";
    public const string Twilight = "Twilight";
}
