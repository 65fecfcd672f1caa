/*
 * Gives the commands available for one incident item as extended commands.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Incident = Lantedor.Mobile.MissionControl.Models.Incident;

namespace Lantedor.Mobile.MissionControl.Services
{
    public interface IIncidentActionsService
    {
        Task<IList<ExtendedCommand>> GetActions(IncidentItem incident);
    }
}
