/*
 * Defines acknowledgement reason strings as constants, including None as a value, and repeats them
 * in a static Values list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class AckReason
    {
	    public const string None = "None";
		public const string Acked = "Acked";
		public const string Nacked = "Nacked";
		public const string ForciblyAcked = "ForciblyAcked";

		public static List<string> Values { get; private set; } = new List<string> { "None", "Acked", "Nacked", "ForciblyAcked" };
	}
}
