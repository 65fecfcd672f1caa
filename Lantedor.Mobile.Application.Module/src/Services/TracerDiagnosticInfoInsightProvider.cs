/*
 * Supplies tracer diagnostics under a fixed category by wrapping the synchronous
 * TraceHelper.GetAllTracerInfo dictionary in an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Supported platforms <see cref="TraceHelper.GetAllTracerInfo"/>
/// </summary>
internal class TracerDiagnosticInfoInsightProvider : IInsightProvider
{
    /// <inheritdoc />
    public string Category => "Tracer Diagnostic Information";

    /// <inheritdoc />
    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        return Task.FromResult<IReadOnlyDictionary<string, string>>(TraceHelper.GetAllTracerInfo());
    }
}
