/*
 * Carries the starting state into the camera events filter page: the current event filter, the
 * event types the user may choose from, whether a message may be entered, and the time filter,
 * which goes to the base class. Its generic base ties the page's answer to
 * CameraEventsReportFiltersResult.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Video.Pages;

public sealed class CameraEventsReportFilterParameters :
    TimeFilterSelectionParameters<CameraEventsReportFiltersResult>
{
    public CameraEventsReportFilterParameters(CameraEventsFilter cameraEventsFilter,
        IList<CameraEventTypeFilter> availableCameraEventTypeFiltersForUser, TimeFilter timeFilter,
        bool canEnterMessage) : base(timeFilter)
    {
        CameraEventsFilterInitialValue = cameraEventsFilter;
        AvailableCameraEventTypeFiltersForUser = availableCameraEventTypeFiltersForUser;
        CanEnterMessage = canEnterMessage;
    }

    public CameraEventsFilter CameraEventsFilterInitialValue { get; }

    public bool CanEnterMessage { get; }

    public IList<CameraEventTypeFilter> AvailableCameraEventTypeFiltersForUser { get; }
}
