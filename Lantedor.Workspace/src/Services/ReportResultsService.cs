using System.Reflection;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Workspace.Reports;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Runs reports through the client. A result of the SDK's report model is read by the SDK; any
/// other result model is read from the answer by its <see cref="IGenericReportResultsParser{T}"/>.
/// </summary>
public sealed class ReportResultsService : IReportResultsService
{
    private static readonly MethodInfo QueryMethod =
        typeof(ReportResultsService).GetMethod(nameof(QueryAsync), BindingFlags.NonPublic | BindingFlags.Instance);

    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IContainerProvider _containerProvider;
    private readonly ILogger<ReportResultsService> _logger;

    public ReportResultsService(IWorkspaceSecurityCenterClient client, IContainerProvider containerProvider, ILogger<ReportResultsService> logger)
    {
        _client = client;
        _containerProvider = containerProvider;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<T> GetReportResults<T>(BaseReport report, CancellationToken cancellationToken = default)
        where T : class
    {
        try
        {
            if (typeof(ReportResult).IsAssignableFrom(typeof(T)))
            {
                var query = (Task)QueryMethod.MakeGenericMethod(typeof(T)).Invoke(this, [report, cancellationToken]);
                await query.ConfigureAwait(false);
                return (T)query.GetType().GetProperty(nameof(Task<object>.Result)).GetValue(query);
            }

            var answer = await QueryAsync<AnswerReportResult>(report, cancellationToken).ConfigureAwait(false);
            return answer == null ? null : _containerProvider.Resolve<IGenericReportResultsParser<T>>().Parse(answer.Body);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            _logger.LogError(exception, "Report {report} failed", report.GetType().Name);
            return null;
        }
    }

    private Task<TResult> QueryAsync<TResult>(BaseReport report, CancellationToken cancellationToken)
        where TResult : ReportResult, new()
    {
        return _client.QueryAsync<TResult>(report, cancellationToken);
    }

    /// <summary>
    /// Keeps the whole answer of a report, for the result models the SDK does not read.
    /// </summary>
    internal sealed class AnswerReportResult : ReportResult
    {
        public JObject Body { get; private set; }

        protected override void ParseSpecificResponse(JObject body)
        {
            Body = body;
        }
    }
}
