/*
 * A camera events report that adds a description filter string.
 */
using System.Security.AccessControl;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IBookmarkReport : ICameraEventsBaseReport
	{
		string DescriptionFilter { get; set; }
	}
}
