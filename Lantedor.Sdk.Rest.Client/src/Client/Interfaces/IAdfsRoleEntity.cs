using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a federation role created in Security Center.
    /// </summary>
    /// <seealso cref="IRoleEntity" />
    public interface IAdfsRoleEntity : IAuthenticationRoleEntity
    {
        /// <summary>
        /// Asynchronously gets the trust chains of the role
        /// </summary>
        /// <returns>Returns a collection of Domain entities</returns>
        Task<ObservableCollection<IDomain>> GetTrustChainsAsync();
    }
}
