/*
 * Gives each kind of access point a string constant equal to its name, plus a static Values list
 * with the same strings in declaration order for lookup or iteration. Comparison against these
 * strings is ordinal and case-sensitive.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class AccessPointType
    {
	    public const string None = "None";
		public const string CardReader = "CardReader";
		public const string Rex = "Rex";
		public const string DoorSensor = "DoorSensor";
		public const string AreaDirection = "AreaDirection";
		public const string PullStation = "PullStation";
		public const string DoorLock = "DoorLock";
		public const string Zone = "Zone";
		public const string Floor = "Floor";
		public const string Buzzer = "Buzzer";
		public const string FloorInput = "FloorInput";
		public const string FloorOutput = "FloorOutput";
		public const string EntrySensor = "EntrySensor";
		public const string PlateReader = "PlateReader";
		public const string IntrusionAreaArming = "IntrusionAreaArming";
		public const string IntrusionAreaDirection = "IntrusionAreaDirection";
		public const string LockSensor = "LockSensor";
		public const string OperatorConfirmation = "OperatorConfirmation";

		/// <summary>
		/// The list and the constants are separate literals, so a new kind must be added in both
		/// places, or Values.Contains will reject it.
		/// </summary>
		public static List<string> Values { get; private set; } = new List<string> { "None", "CardReader", "Rex", "DoorSensor", "AreaDirection", "PullStation", "DoorLock", "Zone", "Floor", "Buzzer", "FloorInput", "FloorOutput", "EntrySensor", "PlateReader", "IntrusionAreaArming", "IntrusionAreaDirection", "LockSensor", "OperatorConfirmation" };
	}
}
