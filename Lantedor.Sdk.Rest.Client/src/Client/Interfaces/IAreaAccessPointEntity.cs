using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represent any type of logical access point.
    /// </summary>
    public interface IAreaAccessPointEntity : IAccessPointEntity
    {
        /// <summary>
        /// Reference to the area the access point is mainly associated with.
        /// </summary>
        [Field("Area")]
        Guid Area { get; }

        /// <summary>
        /// Gets all access point associated by this access point.
        /// </summary>
        /// <param name="query">An query to set filters on returned access points.</param>
        /// <returns>All access point associated by this access point.</returns>
        Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter? query = null);

        /// <summary>
        /// Gets all rules associated by this access point.
        /// </summary>
        /// <param name="query">An query to set filters on returned rules.</param>
        /// <returns>All access point associated by this access point.</returns>
        Task<ObservableCollection<IEntity>> GetRulesAsync(IQueryFilter? query = null);
    }
}
