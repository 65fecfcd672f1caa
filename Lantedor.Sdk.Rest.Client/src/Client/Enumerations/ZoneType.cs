using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Kinds of zone: one monitored by a controller (hardware), one evaluated by the server (virtual), or one built on a unit's inputs and outputs (IO).
/// Values lists every subtype, used to filter entities of the type by subtype.
/// </summary>
public class ZoneType {
    public static List<string> Values { get; private set; } = new List<string> {
            None,
            Hardware,
            Virtual,
            IO,
    };

    public const string None = "None";
    public const string Hardware = "Hardware";
    public const string Virtual = "Virtual";
    public const string IO = "IO";
}
