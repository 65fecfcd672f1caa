using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
/// Main menu entry of the access control page, where cardholders and visitors are searched.
/// </summary>
public sealed class AccessControlPageDescriptor : PageDescriptor
{
    /// <summary>
    /// The page's id, which is also the one it is navigated to with.
    /// </summary>
    public static readonly Guid Id = new Guid(Pages.AccessControlPage.Id);

    public AccessControlPageDescriptor(Guid context)
        : base(context)
    {
        Image = Icons.Cardholder;
    }

    /// <inheritdoc />
    public override string Title => ResourcesProvider.GetString("STE_LABEL_ACCESSCONTROL");

    /// <inheritdoc />
    public override Guid UniqueId => Id;

    /// <inheritdoc />
    public override Type PageType => typeof(AccessControlPage);

    /// <inheritdoc />
    public override int Priority => 3;

    /// <summary>
    /// The page lists cardholders and visitors, so it is offered to a user who may see either
    /// (the same privileges the paging service checks before fetching them).
    /// </summary>
    public override bool VerifyAvailability(IUserIdentityClaimsService claimsService)
    {
        return claimsService.HasPrivilege("{db9d9c99-f571-4202-b768-d5585b6e1614}")
            || claimsService.HasPrivilege("{75be2d69-ed8b-411c-9cad-74bc623b65d2}");
    }
}
