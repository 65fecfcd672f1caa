/*
 * Async checks of whether a given API feature flag is available, plus a dedicated check for
 * documents.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IAvailableFeaturesService
    {
        Task<bool> IsFeatureAvailableAsync(WapiFeaturesFlags flag);

        Task<bool> IsDocumentFeatureAvailableAsync();
    }
}
