using System;
using System.Collections.Generic;
using Lantedor.Workspace.Calls;

namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// Represents addressbook.
/// </summary>
/// <param name="Owner">Id of the person receiving contact list response.</param>
/// <param name="Contacts">List of contacts.</param>
public record ApiAddressBook(Guid Owner, List<ExternalContact> Contacts);
