/*
 * A field object for a camera block: whether it is blocked, block and user levels, and its time
 * window.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IBlockInfo : IFieldObject
	{
		bool IsBlocked { get; set; }

		int BlockLevel { get; set; }

		int UserLevel { get; set; }

		DateTime StartTime { get; set; }

		DateTime EndTime { get; set; }
	}
}
