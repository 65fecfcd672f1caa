namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Manager for user entities. It covers current-user lookup, delegated lookup and hot action
/// execution.
/// </summary>
public interface IUserManager : IEntityManager
{
    #region Methods
    /// <summary>
    /// Returns information about the current currect user (username, userid)
    /// </summary>
    Task<ICurrentUserInfo> GetCurrentUserInfoAsync();
    
    /// <summary>
    /// Resolves user info from a delegated authentication string. The device cookie is optional and
    /// defaults to null.
    /// </summary>
    Task<ICurrentUserInfo> DelegatedUserInfoAsync(string authentification, string deviceCookie = null, CancellationToken? token = default);

    /// <summary>
    /// Executes the hot action specified
    /// </summary>
    /// <param name="id">Hot action id</param>
    /// <param name="token">Optional cancellation token</param>
    Task<IRestResponse> ExecuteHotActionAsync(System.Guid id, CancellationToken? token = default);

    /// <summary>
    /// Variant of the delegated lookup with no device cookie parameter. By its name, failures
    /// surface as a thrown REST response rather than a returned value, so callers should wrap it
    /// accordingly.
    /// </summary>
    Task<ICurrentUserInfo> DelegatedUserInfoAsyncThatThrowsRestResponse(string authentification, CancellationToken? token = default);


    #endregion
}
