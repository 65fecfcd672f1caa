using Lantedor.Sdk.Rest.Client.Client.Reports;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Runs reports on the server.
/// </summary>
public interface IReportResultsService
{
    /// <summary>
    /// Runs <paramref name="report"/> and gives its answer as <typeparamref name="T"/>, or null
    /// when the server does not answer it.
    /// </summary>
    Task<T> GetReportResults<T>(BaseReport report, CancellationToken cancellationToken = default)
        where T : class;
}
