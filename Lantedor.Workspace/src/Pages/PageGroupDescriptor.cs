using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Workspace.Pages;

/// <summary>
/// A group of pages in a menu. It has no page of its own, so it is listed after the pages of its
/// context and is never taken as the first page.
/// </summary>
public sealed class PageGroupDescriptor : IPageGroup
{
    public PageGroupDescriptor(Guid id, Guid context, string title, Icons image)
    {
        UniqueId = id;
        Context = context;
        Title = title;
        Image = image;
    }

    public Guid Context { get; }

    public Guid Parent => Guid.Empty;

    public Guid UniqueId { get; }

    public string Title { get; }

    public Icons Image { get; }

    public int Priority => int.MaxValue;

    public Type PageType => null;

    public Type PageItemCountProviderServiceType => null;

    public bool VerifyAvailability(IUserIdentityClaimsService claimsService) => true;
}
