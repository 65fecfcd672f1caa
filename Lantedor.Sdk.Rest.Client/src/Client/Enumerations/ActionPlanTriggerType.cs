/*
 * Holds the trigger types Manual, Scheduled and Event as string constants and a static Values list
 * of the same strings.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class ActionPlanTriggerType
    {
	    public const string Manual = "Manual";
		public const string Scheduled = "Scheduled";
		public const string Event = "Event";

		public static List<string> Values { get; private set; } = new List<string> { "Manual", "Scheduled", "Event" };
	}
}
