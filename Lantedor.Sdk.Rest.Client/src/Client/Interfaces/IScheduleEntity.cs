using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Schedule Entity interface.
    /// </summary>
    public interface IScheduleEntity : IEntity
    {
        #region Properties
        /// <summary>
        /// Property's CoverageType.
        /// </summary>
        [Field("CoverageType")]
        string CoverageType { get; set; }

        /// <summary>
        /// Property's Data.
        /// </summary>
        [Field("Data")]
        string Data { get; set; }

        /// <summary>
        /// Property's IsArchiverFriendly.
        /// </summary>
        [Field("IsArchiverFriendly")]
        bool IsArchiverFriendly { get; }

        /// <summary>
        /// Property's ScheduleType.
        /// </summary>
        [Field("ScheduleType")]
        string ScheduleType { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Retrieves a list of entities asynchronously.
        /// </summary>
        /// <param name="query">Optional; Query using specific fields or validflags.</param>
        /// <returns></returns>
        [FieldValidFlags(16u)]
        Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null);

        /// <summary>
        /// Check if specific time is inside a schedule.
        /// </summary>
        /// <param name="time">The time to be checked.</param>
        /// <returns></returns>
        Task<bool> IsTimeCoverAsync(DateTime time, CancellationToken? token = null);

        /// <summary>
        /// Normalize the flattened dates relative to a particular date.
        /// </summary>
        /// <param name="time">The time to be checked.</param>
        /// <returns></returns>
        Task<List<IDateRange>> NormalizeFlattenedDatesAsync(DateTime time, CancellationToken? token = null);
        #endregion
    }
}
