using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Workspace.Pages;

/// <summary>
/// Base of the pages the modules register: available to every user unless
/// <see cref="VerifyAvailability"/> says otherwise.
/// </summary>
public abstract class PageDescriptor : IPage
{
    protected PageDescriptor(Guid context)
    {
        Context = context;
    }

    /// <inheritdoc />
    public Guid Context { get; }

    /// <inheritdoc />
    public virtual Guid Parent => Guid.Empty;

    /// <inheritdoc />
    public abstract Guid UniqueId { get; }

    /// <inheritdoc />
    public abstract string Title { get; }

    /// <inheritdoc />
    public Icons Image { get; protected set; }

    /// <inheritdoc />
    public abstract int Priority { get; }

    /// <inheritdoc />
    public abstract Type PageType { get; }

    /// <inheritdoc />
    public virtual Type PageItemCountProviderServiceType => null;

    /// <inheritdoc />
    public virtual bool VerifyAvailability(IUserIdentityClaimsService claimsService) => true;
}
