/*
 * Turns ExternalContact records into domain Contacts, either as a whole sequence through Sanitize
 * or one at a time through TryConvert.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Workspace.Calls;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface IContactSanitizer
{
    IEnumerable<Contact> Sanitize(IEnumerable<ExternalContact> externalContacts);

    bool TryConvert(ExternalContact externalContact, out Contact contact);
}
