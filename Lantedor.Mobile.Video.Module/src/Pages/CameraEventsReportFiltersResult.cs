/*
 * Returned from the filter page with the chosen camera event filter; the chosen time filter is
 * handed to the base result type.
 */
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Video.Pages;

public sealed class CameraEventsReportFiltersResult : TimeFilterSelectionResult
{
    public CameraEventsReportFiltersResult(CameraEventsFilter cameraEventsFilter, TimeFilter timeFilter) :
        base(timeFilter)
    {
        CameraEventsFilter = cameraEventsFilter;
    }

    public CameraEventsFilter CameraEventsFilter { get; }
}
