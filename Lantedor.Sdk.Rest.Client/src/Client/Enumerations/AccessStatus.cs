/*
 * Defines access status strings such as Active, Lost and Expired as constants, mirrored by hand in
 * a static Values list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class AccessStatus
    {
	    public const string Active = "Active";
		public const string Inactive = "Inactive";
		public const string Lost = "Lost";
		public const string Stolen = "Stolen";
		public const string Expired = "Expired";
		public const string Requested = "Requested";

		public static List<string> Values { get; private set; } = new List<string> { "Active", "Inactive", "Lost", "Stolen", "Expired", "Requested" };
	}
}
