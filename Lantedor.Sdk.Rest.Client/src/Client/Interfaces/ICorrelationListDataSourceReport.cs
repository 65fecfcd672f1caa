/*
 * Correlation report contract that adds one asynchronous query, run through a client, returning a
 * correlation list data source result.
 */
using System.Text;
using System.Threading.Tasks;
using System.Threading;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="CorrelationListDataSourceReport"/>.
    /// </summary>
    public interface ICorrelationListDataSourceReport : Interfaces.ICorrelationQueryBaseReport
    {
        /// <summary>
        /// The token is nullable and defaults to null, so callers may leave out cancellation.
        /// </summary>
        Task<ICorrelationListDataSourceReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null);
    }
}
