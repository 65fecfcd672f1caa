using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Filter query for users in a partition
	/// </summary>
	public interface IPartitionMemberQuery : IEntityQuery
	{
		/// <summary>
		/// Not in this partition
		///
		/// Filter resulting entities to entities that are members of a partition return all entities that are not members of the partition.
		/// </summary>
		bool? NotInPartition { get; set; }
		/// <summary>
		/// Partition
		///
		/// Filter resulting entities to entities that are members of a partition.
		/// </summary>
		Guid? Partition { get; set; }
	}
}
