using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
///     Navigation parameters for visitor host groups
/// </summary>
public sealed class VisitorHostsParameters : NavigationParameters
{
    /// <summary>
    ///     Gets the host group identifiers
    /// </summary>
    public IEnumerable<Guid> HostIds { get; }

    /// <summary>
    ///     Ctor
    /// </summary>
    public VisitorHostsParameters(IEnumerable<Guid> hostGroupIds)
    {
        // The sequence is stored as given and enumerated only when the page handles navigation, so
        // a lazy source is read at that moment.
        HostIds = hostGroupIds;
    }
}
