/*
 * Immutable wrapper around one IncidentFilterData value, set at construction and used as the
 * result type of IncidentFilterParameters.
 */
using Lantedor.Mobile.MissionControl.Data;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class IncidentFilterResults
    {
        public IncidentFilterData IncidentFilterData { get; }

        public IncidentFilterResults(IncidentFilterData incidentFilterData)
        {
            IncidentFilterData = incidentFilterData;
        }
    }
}
