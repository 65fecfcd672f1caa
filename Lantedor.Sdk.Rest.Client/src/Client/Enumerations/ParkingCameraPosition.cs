/*
 * Names three parking camera positions, None, Entrance and Exit, as identifier-equal string
 * constants and lists them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ParkingCameraPosition {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Entrance,
            Exit,
    };

    public const string None = "None";
    public const string Entrance = "Entrance";
    public const string Exit = "Exit";
}
