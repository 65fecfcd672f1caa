using System;
using Lantedor.Mobile.General.Pages.Views;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.General.Pages;

/// <summary>
/// The alarm list, under the alerts group of the main menu. Its badge counts the active alarms
/// through the alarm service. Users without the view alarms privilege don't get the page.
/// </summary>
[PrivilegeUsage("{d72f6995-548c-4c38-a4fa-0fddd2a7674d}")]
public sealed class AlarmReportPageDescriptor : PageDescriptor
{
    /// <summary>
    /// Fixed identity of the page; navigation opens it by this id.
    /// </summary>
    public static readonly Guid Id = new("{8D0B3F63-2E54-4E0C-9A4B-5C1C61D0A7B1}");

    public AlarmReportPageDescriptor(Guid context) : base(context)
    {
        Image = Lantedor.Client.Enums.Icons.Alarm;
    }

    public override string Title => ResourcesProvider.GetString("Str_Alarms");

    public override Guid Parent => PageGroups.Alerts;

    public override Guid UniqueId => Id;

    public override int Priority => 1;

    public override Type PageType => typeof(AlarmReportPage);

    public override Type PageItemCountProviderServiceType => typeof(IAlarmService);

    public override bool VerifyAvailability(IUserIdentityClaimsService claimsService) =>
        claimsService.HasPrivilege("{d72f6995-548c-4c38-a4fa-0fddd2a7674d}");
}
