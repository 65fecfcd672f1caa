/*
 * Freely settable request settings: an IncidentFilterData, plus NbIncidentToDownload, StartOffset
 * and IsSilent, none of which is checked.
 */
using Lantedor.Mobile.MissionControl.Data;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class IncidentRequestArgs
    {
        public IncidentFilterData IncidentFilterData { get; set; }

        public int NbIncidentToDownload { get; set; }

        public int StartOffset { get; set; }

        public bool IsSilent { get; set; }
    }
}
