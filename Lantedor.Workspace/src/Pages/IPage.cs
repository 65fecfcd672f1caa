using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Workspace.Pages;

/// <summary>
/// A page a module adds to the workspace: an entry of a menu (its context) that navigation opens
/// by <see cref="UniqueId"/>.
/// </summary>
public interface IPage
{
    /// <summary>
    /// Gets the menu the page is listed in.
    /// </summary>
    Guid Context { get; }

    /// <summary>
    /// Gets the group the page is listed under; <see cref="Guid.Empty"/> at the top of the menu.
    /// </summary>
    Guid Parent { get; }

    Guid UniqueId { get; }

    string Title { get; }

    Icons Image { get; }

    /// <summary>
    /// Gets the order of the page in its menu; lower comes first.
    /// </summary>
    int Priority { get; }

    /// <summary>
    /// Gets the page shown when the entry is opened; null for a group.
    /// </summary>
    Type PageType { get; }

    /// <summary>
    /// Gets the service, an <see cref="IPageItemCountProvider"/>, that counts the page's items;
    /// null when the entry shows no count.
    /// </summary>
    Type PageItemCountProviderServiceType { get; }

    /// <summary>
    /// Tells whether the signed-in user may see the page.
    /// </summary>
    bool VerifyAvailability(IUserIdentityClaimsService claimsService);
}
