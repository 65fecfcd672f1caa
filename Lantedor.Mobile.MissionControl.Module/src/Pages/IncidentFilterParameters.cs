/*
 * Navigation parameters that give a filter page its starting filter data, with the base type made
 * generic on IncidentFilterResults.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.MissionControl.Data;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class IncidentFilterParameters : TaskCompletionNavigationParameters<IncidentFilterResults>
    {
        public IncidentFilterData InitialFilterData { get; }

        public IncidentFilterParameters(IncidentFilterData filterData)
        {
            InitialFilterData = filterData;
        }
    }
}
