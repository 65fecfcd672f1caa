using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Reports;

/// <summary>
/// Reads a report answer into <typeparamref name="T"/>: its tables become one object per row
/// under "Results", then the answer is deserialized.
/// </summary>
public sealed class GenericReportResultsParser<T> : IGenericReportResultsParser<T>
{
    private readonly ICustomReportResultsParser _customReportResultsParser;

    public GenericReportResultsParser(ICustomReportResultsParser customReportResultsParser)
    {
        _customReportResultsParser = customReportResultsParser;
    }

    /// <inheritdoc />
    public T Parse(JObject body)
    {
        return _customReportResultsParser.Parse(body).ToObject<T>();
    }
}
