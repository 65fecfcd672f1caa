namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Manager for unit entities. Enrollment is a manager-level call rather than a unit method because
/// the unit being enrolled is described only by the enrollment value passed in. The response is
/// returned as an IRestResponse instead of an entity, so callers must inspect it to know whether
/// enrollment succeeded.
/// </summary>
public interface IUnitManager : IEntityManager
{
    #region Methods
    /// <summary>
    /// Enrolls an access control unit.
    /// </summary>
    /// <param name="value">Proposed enrollment information</param>
    /// <param name="token">Optional cancellation token</param>
    Task<IRestResponse> EnrollAccessControlUnitAsync(IEnrollAccessControlUnit value, CancellationToken? token = default);

	#endregion
}
