/*
 * Declares a report result carrying a getter-only list of health entries.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHealthReportResult : IReportResult
    {
        System.Collections.Generic.List<IHealthEntry> HealthEvents { get; }
    }
}
