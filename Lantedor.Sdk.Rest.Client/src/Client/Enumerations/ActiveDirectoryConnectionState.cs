/*
 * Defines Active Directory connection states as string constants, repeated by hand in a static
 * Values list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	public class ActiveDirectoryConnectionState
    {
	    public const string NotRunning = "NotRunning";
		public const string NotConnected = "NotConnected";
		public const string Connected = "Connected";

		public static List<string> Values { get; private set; } = new List<string> { "NotRunning", "NotConnected", "Connected" };
	}
}
