/*
 * Names three relative motion values for a parking zone as identifier-equal string constants and
 * lists them in Values; Ignored comes first, and there is no None.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ParkingZoneRelativeMotion {
    public static List<string> Values { get; private set; } = new List<string> { 
            Ignored,
            Approaching,
            MovingAway,
    };

    public const string Ignored = "Ignored";
    public const string Approaching = "Approaching";
    public const string MovingAway = "MovingAway";
}
