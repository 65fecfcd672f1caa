using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	///  Interface for the video unit manager.
	/// </summary>
	public interface IVideoUnitManager : IEntityManager
	{
		/// <summary>
		/// Writing requires the "DeleteVideoUnit" Operational Right.
		/// </summary>
		/// <param name="videoUnitId">Unique identifier of the unit to delete.</param>
		/// <param name="deleteVideoArchives">Flag set to true in order to delete the video archives of the unit's cameras.</param>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to cancel the request</param>
		/// <returns>A <see cref="Task">Task</see> containing an <see cref="IRestResponse">IRestResponse</see> type.</returns>
		System.Threading.Tasks.Task<IRestResponse> DeleteVideoUnitAsync(System.Guid videoUnitId, bool deleteVideoArchives, System.Nullable<System.Threading.CancellationToken> token = default(System.Threading.CancellationToken?));

		/// <summary>
		/// Enrolls a video unit using the specified information.
		/// </summary>
		/// <param name="value"> The <see cref="IEnrollVideoUnit">IEnrollVideoUnit</see> to enroll.</param>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to cancel the request.</param>
		/// <returns>A <see cref="Task">Task</see> containing an <see cref="IRestResponse">IRestResponse</see> type.</returns>
		Task<IRestResponse> EnrollVideoUnitAsync(Lantedor.Sdk.Rest.Client.Client.Interfaces.IEnrollVideoUnit value, CancellationToken? token = null);

	}
}
