/*
 * Turns incident events into activity items, either a whole sequence or just the latest for one
 * incident; results may be null.
 */
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services
{
    public interface IActivitiesBuilderService
    {
        Task<ActivityItem?> BuildLatestActivityForIncidentAsync(Guid incidentId);

        Task<IEnumerable<ActivityItem>?> BuildAsync(IEnumerable<IncidentEvent> incidentEvents, bool isSingleItem = false);
    }
}
