using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces
{
    /// <summary>
    /// Provides access to the doors (and likely more entities in the future) associated with the currently connected Lantedor SFP.
    /// </summary>
    public interface IAttachedEntitiesService
    {
        /// <summary>
        /// Returns the list of all doors associated with the given contact.
        /// </summary>
        /// <param name="contactExtension">The extension of the contact whose attachments will be returned.</param>
        /// <returns>The list of doors the user at <paramref name="contactExtension"/> can control.</returns>
        Task<IEnumerable<Guid>> GetAttachedDoors(int contactExtension);
    }
}
