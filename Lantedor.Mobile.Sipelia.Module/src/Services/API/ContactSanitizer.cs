/*
 * Converts contacts received from the API into domain contacts and drops those that cannot be
 * mapped or fail validation. The public list method runs each item through the private single-item
 * Sanitize, which maps type and status to domain values, parses the extension, and then builds a
 * contact or returns null. TryConvert reuses the same path for one item. Validity depends on the
 * mapped type and status, the assigned flag and the parsed extension number.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Calls;
using Contact = Lantedor.Mobile.Sipelia.Data.Domain.Contact;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal class ContactSanitizer : IContactSanitizer
{
    private const string SERVICE_USER = "serviceuser";
    /// <summary>
    /// Throws when the sequence itself is null, but null items and invalid contacts are only
    /// skipped. ToList runs the conversion once, so enumerating the result later does not sanitize
    /// again.
    /// </summary>
    public IEnumerable<Contact> Sanitize(IEnumerable<ExternalContact> apiContacts)
    {
        if (apiContacts == null)
            throw new ArgumentNullException("Received null apiContacts");

        var validDomainContacts = apiContacts.Select(contact => this.Sanitize(contact)).Where(contact => contact != null);
        return validDomainContacts.ToList();
    }

    /// <summary>
    /// Returns false, with contact set to null, whenever the single-item conversion rejects the
    /// input.
    /// </summary>
    public bool TryConvert(ExternalContact apiContact, out Contact? contact)
    {
        contact = Sanitize(apiContact);
        return contact != null;
    }
    Contact? Sanitize(ExternalContact? apiContact)
    {
        if (apiContact == null)
            return null;

        var domainType = ConvertContactType(apiContact.Type);
        var domainStatus = ConvertContactStatus(apiContact.Status);
        var domainMobileStatus = apiContact.MobileStatus.ConvertToContactMobileStatus();
        // A missing or non-numeric extension becomes 0, which later fails validation for every
        // type except Workstation.
        var extension = ExtractExtension(apiContact.Extension);

        // Any contact with a known status whose name contains "serviceuser", ignoring case, skips
        // the validity check and is always returned as a user with a fixed name. One with an
        // unknown status falls through and is dropped by the validity check.
        if(apiContact.Name.ToLowerInvariant().Contains(SERVICE_USER) && domainStatus.HasValue)
        {
            return new Contact(apiContact.Id, 
                                "STE_PUBLIC_ANNOUNCEMENT",
                                extension,
                                type: ContactType.User,
                                status: domainStatus.Value, 
                                mobileStatus: domainMobileStatus.Value,
                                isFavorite: false);
        }

        if (!IsContactValid(domainType, domainStatus, apiContact.IsAssigned, extension))
            return null;

        // The null-forgiving operators hold because IsContactValid has already required both type
        // and status to have values.
        return new Contact(
            apiContact.Id,
            apiContact.Name,
            extension,
            domainType!.Value,
            domainStatus!.Value,
            domainMobileStatus.Value,
            apiContact.IsFavorite);
    }

    int ExtractExtension(string extension)
    {
        if (int.TryParse(extension, out int extensionNumber))
        {
            return extensionNumber;
        }
        return 0;
    }
    /// <summary>
    /// Both mapped values must be present. A Workstation is valid exactly when it is assigned,
    /// whatever its extension, and any other type needs an extension above zero. For example, a
    /// User with extension 0 is rejected, while an assigned Workstation with extension 0 is kept.
    /// </summary>
    bool IsContactValid(ContactType? contactType, ContactStatus? contactStatus, bool isAssigned, int extension)
    {
        if ((!contactType.HasValue) ||
            (!contactStatus.HasValue))
            return false;

        if(contactType.Value == ContactType.Workstation)
        {
            return isAssigned;
        }

        if(extension <= 0)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// UserGroup becomes RingGroup. An unmapped type yields null, which makes the contact invalid
    /// unless it takes the service-user path.
    /// </summary>
    ContactType? ConvertContactType(ExternalContactType apiContactType)
    {
        return apiContactType switch
        {
            ExternalContactType.Intercom => ContactType.Intercom,
            ExternalContactType.User => ContactType.User,
            ExternalContactType.UserGroup => ContactType.RingGroup,
            ExternalContactType.Workstation => ContactType.Workstation,
            _ => null
        };
    }

    /// <summary>
    /// DoNotDisturb is folded into Busy and NoConnection into Offline. Any other value maps to
    /// null, which rejects the contact on both the service-user and the normal path.
    /// </summary>
    ContactStatus? ConvertContactStatus(ExternalContactStatus apiContactStatus)
    {
        return apiContactStatus switch
        {
            ExternalContactStatus.Available => ContactStatus.Available,
            ExternalContactStatus.Away => ContactStatus.Away,
            ExternalContactStatus.NoStatus => ContactStatus.NoStatus,
            ExternalContactStatus.Busy => ContactStatus.Busy,
            ExternalContactStatus.DoNotDisturb => ContactStatus.Busy,
            ExternalContactStatus.Offline => ContactStatus.Offline,
            ExternalContactStatus.NoConnection => ContactStatus.Offline,
            _ => null
        };
    }
}
