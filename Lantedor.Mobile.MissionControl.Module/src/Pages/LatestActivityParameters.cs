/*
 * Immutable navigation parameters carrying one incident Guid, set through the constructor, for the
 * latest activity page.
 */
using System;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class LatestActivityParameters : NavigationParameters
    {
        public Guid IncidentId { get; }

        public LatestActivityParameters(Guid incidentId)
        {
            IncidentId = incidentId;
        }
    }
}
