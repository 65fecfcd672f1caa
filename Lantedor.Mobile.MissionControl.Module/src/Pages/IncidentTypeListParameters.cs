/*
 * Adds no members; everything comes from the base type, which is generic on IncidentTypeItem.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.MissionControl.Data;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class IncidentTypeListParameters : TaskCompletionNavigationParameters<IncidentTypeItem>
    {
    }
}
