using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Kinds of server: the main server that hosts the directory, or an expansion server.
/// Values lists every subtype, used to filter entities of the type by subtype.
/// </summary>
public class ServerType {
    public static List<string> Values { get; private set; } = new List<string> {
            None,
            Main,
            Expansion,
    };

    public const string None = "None";
    public const string Main = "Main";
    public const string Expansion = "Expansion";
}
