/*
 * Extends NavigationParameters with a single incident Guid.
 */
using System;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
    public class PlaceOnHoldParameters : NavigationParameters
    {
        /// <summary>
        /// Get-only, so the constructor sets it and it cannot change afterwards.
        /// </summary>
        public Guid IncidentId { get; }

        public PlaceOnHoldParameters(Guid incidentId)
        {
           IncidentId = incidentId;
        }
    }
}
