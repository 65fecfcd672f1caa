namespace Lantedor.Workspace.Calls;

/// <summary>
/// The presence of a contact's mobile app.
/// </summary>
public enum ExternalContactMobileStatus
{
    /// <summary>No presence known.</summary>
    NoStatus,

    /// <summary>Available.</summary>
    Available,

    /// <summary>Away.</summary>
    Away,

    /// <summary>Offline.</summary>
    Offline,
}
