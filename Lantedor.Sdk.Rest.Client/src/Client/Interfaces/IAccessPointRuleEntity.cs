using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Access Point Rule entity interface
    /// </summary>
    public interface IAccessPointRuleEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the type of the access point rule.
        /// </summary>
        /// <value>
        /// The type of the access point rule.
        /// </value>
        [Field("AccessPointRuleType")]
        string AccessPointRuleType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [default rule].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [default rule]; otherwise, <c>false</c>.
        /// </value>
        [Field("DefaultRule")]
        bool DefaultRule { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        [Field("EndTime")]
        DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rule is an action on true or false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it is true; otherwise, <c>false</c> if it is false.
        /// </value>
        [Field("Positive")]
        bool Positive { get; set; }

        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        /// <value>
        /// The schedule.
        /// </value>
        [Field("Schedule")]
        Guid Schedule { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        [Field("StartTime")]
        DateTime StartTime { get; set; }

        /// <summary>
        /// Asynchronously Gets the access point groups
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        Task<ObservableCollection<IEntity>> GetAccessPointGroupsAsync(IQueryFilter query = default);

        /// <summary>
        /// Asynchronously gets the authentication access point entities
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = default);

        /// <summary>
        /// Asynchronously gets the Access Point Rule cardholders entities
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        Task<ObservableCollection<IEntity>> GetCardholdersAsync(IQueryFilter query = default);
    }
}
