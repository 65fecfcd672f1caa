/*
 * Arming settings as a field object: scope, timing and type strings plus a long delay.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IArmData : IFieldObject
	{
		string Scope { get; set; }

		string Timing { get; set; }

		string Type { get; set; }

		long CustomDelay { get; set; }
	}
}
