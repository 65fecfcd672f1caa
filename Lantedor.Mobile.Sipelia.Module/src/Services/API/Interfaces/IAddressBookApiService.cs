/*
 * Address book API: fetches contacts wrapped in a Result and sets a contact's favorite flag,
 * returning a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces
{
    public interface IAddressBookApiService
    {
        Task<Result<IEnumerable<Contact>>> GetContactsAsync();
        Task<bool> SetIsFavoriteAsync(Guid ContactId, bool isFavorite);
    }
}
