/*
 * Same shape as LatestActivityParameters: one read-only incident Guid, supplied through the
 * constructor, for the procedures page.
 */
using System;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class ProceduresParameters : NavigationParameters
    {
        public Guid IncidentId { get; }

        public ProceduresParameters(Guid incidentId)
        {
            IncidentId = incidentId;
        }
    }
}
