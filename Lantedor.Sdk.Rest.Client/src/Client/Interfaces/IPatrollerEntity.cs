using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// A patroller is a mobile recognition unit that can be attached to entities such as in-vehicle computers (IVCs) or handheld recognition units.
	///
	/// A patroller's movements can be tracked on a map.
	/// </summary>
	public interface IPatrollerEntity : ILocatableEntity
	{
		/// <summary>
		/// Version
		/// </summary>
		[Field("SoftwareVersion")]
		string SoftwareVersion { get; }
		/// <summary>
		/// Move a unit to this Patroller
		/// </summary>
		Task<IRestResponse> MoveUnitAsync(Guid id, CancellationToken? token = null);
		/// <summary>
		/// Get the units available from this patroller
		/// </summary>
		Task<ObservableCollection<IEntity>> GetUnitsAsync(IQueryFilter query = null);
	}
}
