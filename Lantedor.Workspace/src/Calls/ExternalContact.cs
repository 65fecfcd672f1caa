namespace Lantedor.Workspace.Calls;

/// <summary>
/// A contact of the calling service's address book, as the service sends it.
/// </summary>
/// <param name="Id">The identifier of the contact.</param>
/// <param name="Name">The name shown.</param>
/// <param name="Extension">The extension to dial.</param>
/// <param name="Type">What the contact is.</param>
/// <param name="Status">The presence of the contact.</param>
/// <param name="MobileStatus">The presence of the contact's mobile app.</param>
/// <param name="IsAssigned">Whether the contact has an extension assigned.</param>
/// <param name="IsFavorite">Whether the user marked the contact as a favorite.</param>
/// <param name="HasMobile">Whether the contact can be reached on the mobile app.</param>
public sealed record ExternalContact(
    Guid Id,
    string Name,
    string Extension,
    ExternalContactType Type,
    ExternalContactStatus Status,
    ExternalContactMobileStatus MobileStatus,
    bool IsAssigned,
    bool IsFavorite,
    bool HasMobile);
