using System;
using Lantedor.Mobile.AutoVu.Pages.Views;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// PlateReport page descriptor
/// </summary>
[FeatureAvailability(FeaturePublisher.MainFeatureId)]
public sealed class PlateReportPageDescriptor : PageDescriptor
{
    /// <summary>
    /// The unique identifier of this module's plate report page.
    /// </summary>
    public static readonly Guid Id = new Guid("{83AEC6A9-DF73-41F8-9331-BEA9C3090DBA}");

    /// <inheritdoc/>
    public override string Title => Lantedor.Resources.ResourcesProvider.GetString("STR_PLATES", false);

    /// <summary>
    /// Parent group.
    /// </summary>
    public override Guid Parent => PageGroups.Reports;

    /// <summary>
    /// Unique ID.
    /// </summary>
    public override Guid UniqueId => Id;

    /// <summary>
    /// Page type.
    /// </summary>
    public override Type PageType => typeof(PlateReportPage);

    /// <summary>
    /// Order of the page in the menu.
    /// </summary>
    public override int Priority => 7;

    /// <summary>
    /// Constructor.
    /// </summary>
    public PlateReportPageDescriptor(Guid context) : base(context)
    {
        // The menu icon is set here because the descriptor exposes no override for it.
        Image = Lantedor.Client.Enums.Icons.HitMatch;
    }

    /// <inheritdoc/>
    public override bool VerifyAvailability(IUserIdentityClaimsService claimsService)
    {
        // The page is listed only when the user holds this privilege, on top of the feature
        // availability check on the class.
        return claimsService.HasPrivilege("{9bf029f4-5402-45be-b283-9fc5cd5da7cb}");
    }
}
