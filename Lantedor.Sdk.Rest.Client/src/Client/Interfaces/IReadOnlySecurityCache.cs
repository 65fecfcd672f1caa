using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Read-only cache of entity privileges
	/// </summary>
	public interface IReadOnlySecurityCache
	{
		/// <summary>
		/// Collection of items in the cache
		/// </summary>
		IReadOnlyDictionary<Guid, IReadOnlyCollection<Guid>> Items { get; }
		/// <summary>
		/// Get the privileges of an entity from the cache
		/// </summary>
		bool TryGet(Guid entity, out IReadOnlyCollection<Guid> grantedPrivileges);
	}
}
