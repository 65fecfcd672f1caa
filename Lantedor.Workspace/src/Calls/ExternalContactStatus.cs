namespace Lantedor.Workspace.Calls;

/// <summary>
/// The presence of an address book contact.
/// </summary>
public enum ExternalContactStatus
{
    /// <summary>No presence known.</summary>
    NoStatus,

    /// <summary>Available.</summary>
    Available,

    /// <summary>Away.</summary>
    Away,

    /// <summary>Busy.</summary>
    Busy,

    /// <summary>Do not disturb.</summary>
    DoNotDisturb,

    /// <summary>Offline.</summary>
    Offline,

    /// <summary>Not connected to the calling service.</summary>
    NoConnection,
}
