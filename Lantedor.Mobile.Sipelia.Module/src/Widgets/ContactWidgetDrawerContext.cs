using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Sipelia.Widgets;

/// <summary>
/// Represents the drawer context for the contact widget
/// </summary>
public sealed class ContactWidgetDrawerContext : DrawerContextBase
{
    private readonly IAddressBookService _addressBookService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContactWidgetDrawerContext"/> class.
    /// </summary>
    /// <param name="workspace">The Workspace used to build this drawer context.</param>
    /// <param name="workspaceSecurityCenterClient">The Workspace-specific client that interact with the Security Center.</param>
    /// <param name="context">The widget view context</param>
    /// <param name="addressBookService">the <see cref="IAddressBookService"/> used to retrieve the allowed contacts.</param>
    /// <param name="resourcesProviderService"><see cref="ResourcesProviderService"/></param>
    /// <param name="threadService">The thread service.</param>
    public ContactWidgetDrawerContext(
        IWorkspace workspace,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IWidgetViewContext context,
        IAddressBookService addressBookService,
        Core.Services.IResourcesProviderService resourcesProviderService,
        IThreadService threadService) : base(
            workspace,
            workspaceSecurityCenterClient,
            context,
            resourcesProviderService,
            threadService)
    {
        _addressBookService = addressBookService;
    }

    /// <inheritdoc/>
    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> entities)
    {
        // Map objects are turned into contacts here, while ContactModel items pass through
        // unchanged further down.
        IList<ContactModel?> contactFromEntities = await GetContactsAsync(entities.Where(entity => entity is EntityMapObject).ToList());
        var contacts = entities.Where(contact => contact is ContactModel);
        // Union drops duplicates, so a contact that is selected directly and also reached through
        // a map object appears once, assuming ContactModel equality treats them as equal.
        return contacts.Union(contactFromEntities).Cast<object>().ToList();
    }

    private async Task<IList<ContactModel?>> GetContactsAsync(IList<object> entities)
    {
        // An empty or null list skips the address book fetch entirely.
        if (entities != null && entities.Count > 0)
        {
            var allContacts = await _addressBookService.GetContactsAsync();
            // Each map object is matched by EntityId against the contact Id; the first match wins,
            // and an object with no match yields null.
            var contactCandidates = entities.Select(entity => allContacts.FirstOrDefault(contact => contact.Id == (entity as EntityMapObject)?.EntityId));
            // The null filter runs before FromData, so unmatched map objects are dropped instead
            // of being converted.
            return contactCandidates
                .Where(contact => contact != null)
                .Select(ContactModel.FromData)
                .ToList();
        }

        return new List<ContactModel?>();
    }

    /// <inheritdoc />
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        // Contacts are shown without any privilege check on the selected items.
        return new EntitiesPrivileges
        {
            RequireNoPrivileges = true
        };
    }
}
