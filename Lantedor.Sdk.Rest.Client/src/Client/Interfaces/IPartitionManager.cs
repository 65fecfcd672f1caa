using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Exposes methods or properties related to Partition entities.
	/// </summary>
	public interface IPartitionManager : IEntityManager
	{
		/// <summary>
		/// GetGrantedPrivilegedPartitionsAsync
		/// </summary>
		Task<List<IEntity>> GetGrantedPrivilegedPartitionsAsync(Guid privilege, CancellationToken? token = null);
	}
}
