/*
 * Defines access point side names as string constants and repeats them in a static Values list for
 * listing or membership checks; the list is typed by hand, so both must be kept in step.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class AccessPointSide
    {
	    public const string None = "None";
		public const string Alpha = "Alpha";
		public const string Omega = "Omega";
		public const string In = "In";
		public const string Out = "Out";
		public const string InApproaching = "InApproaching";
		public const string InMovingAway = "InMovingAway";
		public const string OutApproaching = "OutApproaching";
		public const string OutMovingAway = "OutMovingAway";
		public const string Arming = "Arming";
		public const string Disarming = "Disarming";
		public const string IntrusionIn = "IntrusionIn";
		public const string IntrusionOut = "IntrusionOut";

		/// <summary>
		/// Order matches declaration order, so None sits at index 0.
		/// </summary>
		public static List<string> Values { get; private set; } = new List<string> { "None", "Alpha", "Omega", "In", "Out", "InApproaching", "InMovingAway", "OutApproaching", "OutMovingAway", "Arming", "Disarming", "IntrusionIn", "IntrusionOut" };
	}
}
