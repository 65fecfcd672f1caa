/*
 * Reads, refreshes and updates address book contacts asynchronously, looks them up by Guid or by
 * extension number, and announces changes through single-contact and batch update events.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;

/// <summary>
/// Declared here but used as the event type of ICallHistoryService.
/// </summary>
public delegate void CallHistoryChangedHandler(ISet<CallHistoryInfo> callHistory);

public interface IAddressBookService
{
    Task RefreshContactsAsync();

    Task<Contact> GetContactAsync(Guid contactId);

    Task<Contact> GetContactAsync(int contactExtension);

    Task<IEnumerable<Contact>> GetContactsAsync();

    Task<bool> SetFavoriteAsync(Guid contactId, bool isFavorite);

    event EventHandler<Contact> ContactUpdated;

    event EventHandler<IEnumerable<Contact>> ContactsUpdated;
}
