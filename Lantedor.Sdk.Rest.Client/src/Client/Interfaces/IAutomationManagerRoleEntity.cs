/*
 * Plugin role settings for automation: a default role Guid, a discard interval held as a double,
 * and a maximum queue length.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAutomationManagerRoleEntity : IPluginRoleEntity
	{
		[Field("DefaultAutomationRole")]
		Guid DefaultAutomationRole { get; set; }

		[Field("DiscardIntervalSec")]
		double DiscardIntervalSec { get; set; }

		[Field("MaximumQueueLength")]
		int MaximumQueueLength { get; set; }
	}
}
