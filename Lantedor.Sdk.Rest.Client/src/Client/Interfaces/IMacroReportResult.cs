using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="MacroReportResult"/>.
    /// </summary>
    public interface IMacroReportResult : IReportResult
    {
        List<IMacroInstance> MacroInstances { get; }
    }
}
