using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Partition entity contract. All relation getters except GetUserPrivilegesAsync take an
	/// optional IQueryFilter that defaults to null. The FieldValidFlags tags differ:
	/// GetMembersAsync is tagged Read, while the others are
	/// QueryForItems. Compare these tags with existing members before adding or changing one.
	/// </summary>
	public interface IPartitionEntity : IEntity
	{
		/// <summary>
		/// A partition can be shared with users of other parititons. Warning this is a security risk as the users in a shared partition may be able to modify the parititon or impact the entities it contains
		/// </summary>
		[Field("CanBeShared")]
		bool CanBeShared { get; set; }
		/// <summary>
		/// Get the administrators of this partition
		/// </summary>

		[FieldValidFlags(FieldPermission.QueryForItems)]
		Task<ObservableCollection<IEntity>> GetAdministratorsAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the child partitions of this partition
		/// </summary>

		[FieldValidFlags(FieldPermission.QueryForItems)]
		Task<ObservableCollection<IEntity>> GetChildPartitionsAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the members of the partition
		/// </summary>

		[FieldValidFlags(FieldPermission.Read)]
		Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the user privileges
		/// </summary>

		[FieldValidFlags(FieldPermission.QueryForItems)]
		Task<ObservableCollection<IPrivilege>> GetUserPrivilegesAsync(Guid id);
		/// <summary>
		/// Get the users for this partition
		/// </summary>

		[FieldValidFlags(FieldPermission.QueryForItems)]
		Task<ObservableCollection<IEntity>> GetUsersAsync(IQueryFilter query = null);
	}
}
