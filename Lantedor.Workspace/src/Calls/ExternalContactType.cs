namespace Lantedor.Workspace.Calls;

/// <summary>
/// What an address book contact is.
/// </summary>
public enum ExternalContactType
{
    /// <summary>Not known.</summary>
    Unknown,

    /// <summary>A user.</summary>
    User,

    /// <summary>A group of users.</summary>
    UserGroup,

    /// <summary>An intercom.</summary>
    Intercom,

    /// <summary>A workstation.</summary>
    Workstation,
}
