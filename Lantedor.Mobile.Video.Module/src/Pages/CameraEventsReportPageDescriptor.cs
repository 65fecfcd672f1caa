/*
 * Registers the camera events report as a page under the reports group, with an event icon, a
 * localized title, priority 6 and CameraEventsReportPage as the view to open. The page is shown
 * only when the feature attribute allows it and the user's claims include the privilege checked
 * below.
 */
using System;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Pages.Views;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.Video.Pages;

[FeatureAvailability("{E50F0013-5EEA-47F7-A012-ECA4F2CE6BD7}")]
public sealed class CameraEventsReportPageDescriptor : PageDescriptor
{
    private static readonly Guid Id = new("{31DF4A8D-8AC0-433A-970D-3014BED4AA2C}");

    public CameraEventsReportPageDescriptor(Guid context) : base(context)
    {
        Image = Lantedor.Client.Enums.Icons.Event;
    }

    public override string Title => ResourcesProvider.GetString("STR_CAMERA_EVENTS");

    public override Guid Parent => PageGroups.Reports;

    public override Guid UniqueId => Id;

    public override Type PageType => typeof(CameraEventsReportPage);

    public override int Priority => 6;

    public override bool VerifyAvailability(IUserIdentityClaimsService claimsService) =>
        claimsService.HasPrivilege("{7c2d3803-46b0-4e75-ae9c-9f1b0d4525ac}");
}
