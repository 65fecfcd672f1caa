using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Reports;

/// <summary>
/// Turns a report answer into the result model <typeparamref name="T"/>.
/// </summary>
public interface IGenericReportResultsParser<T>
{
    T Parse(JObject body);
}
