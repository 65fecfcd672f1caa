/*
 * Holds the two rule types, Permanent and Temporary, as string constants plus a Values list that
 * repeats them.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class AccessPointRuleType
    {
	    public const string Permanent = "Permanent";
		public const string Temporary = "Temporary";

		public static List<string> Values { get; private set; } = new List<string> { "Permanent", "Temporary" };
	}
}
