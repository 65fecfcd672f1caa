using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="CorrelationQueryBaseReport"/>.
    /// </summary>
    public interface ICorrelationQueryBaseReport : IBaseReport
    {
    }
}
