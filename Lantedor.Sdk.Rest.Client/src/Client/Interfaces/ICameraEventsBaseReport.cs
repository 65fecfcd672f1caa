/*
 * Adds an optional Precision setting to the camera report filters.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraEventsBaseReport : ICameraReport, IBaseReport
    {
        int? Precision { get; set; }
    }
}
