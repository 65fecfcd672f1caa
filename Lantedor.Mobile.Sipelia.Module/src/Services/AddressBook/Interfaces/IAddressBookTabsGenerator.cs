/*
 * Produces the tab models for the address book page as a sequence.
 */
using Lantedor.Mobile.Sipelia.Data.Models.Interfaces;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;

public interface IAddressBookTabsGenerator
{
    public IEnumerable<IAddressBookPageTabbedItemModel> Generate();
}
