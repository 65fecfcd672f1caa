using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="MacroReport"/>.
    /// </summary>
    public interface IMacroReport : IBaseReport
    {
        Task<IMacroReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null);
    }
}
