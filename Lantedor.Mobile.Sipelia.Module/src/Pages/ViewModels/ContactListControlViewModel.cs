/*
 * Shows the address book as a filtered, sorted contact list and keeps it current. Full loads come
 * from the service on initialize, on search and on filter changes, and whole-list events from the
 * service go through the same path. Single-contact events instead edit the displayed collection in
 * place. The full rebuild and the single-item edit both run through RunSafe on the same one-slot
 * semaphore. A contact is shown only if it matches the selected types, the search text, the
 * favorites flag and the caller's two call privileges. Selection is passed to an outside callback
 * set through SetContactSelectionAction.
 */
namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Converters;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;
using Pages.ViewModels.Interfaces;
using System.Collections.ObjectModel;

/// <summary>
/// The same two privilege identifiers are checked in the constructor to decide which contacts
/// ShouldDisplayContact may show.
/// </summary>
[PrivilegeUsage(new[] { "{00000999-D71E-40FB-AB81-2FB8A2B9A5F3}", "{00000999-48E7-4ABD-9EFE-81414D0D098D}" })]
public sealed class ContactListControlViewModel : ViewModelBase, IContactList, IContactSelectionActionDelegate
{
    private readonly IAddressBookService _addressBookService;
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IThreadService _threadService;
    private readonly ILogger _logger;
    // Read once in the constructor. A privilege change after construction has no effect on this
    // instance.
    private readonly bool _userCanCallIntercom;
    private readonly bool _userCanCall;
    private bool _canFilter = true;
    private ObservableCollection<ContactModel> _contacts;

    // A one-slot semaphore used by both UpdateContactListAsync and UpdateFilteredListAsync. It is
    // disposed in Destroy.
    private SemaphoreSlim _contactSemaphore = new(1);
    private string _searchText = string.Empty;
    private ContactModel _selectedContact;

    // Starts with every ContactType value, so no contact is hidden by type until the filter dialog
    // narrows the list.
    private List<ContactType> _selectedContactTypes = Enum.GetValues(typeof(ContactType)).Cast<ContactType>().ToList();

    private Action<ContactModel> _contactSelectionAction;
    private bool _isRefreshing;

    public bool CanFilter
    {
        get => _canFilter;
        set => SetProperty(ref _canFilter, value);
    }

    public IActionCommand FilterCommand
    {
        get;
    }

    public ObservableCollection<ContactModel> FilteredContacts
    {
        get => _contacts;
        set => SetProperty(ref _contacts, value);
    }

    public bool OnlyShowFavorites { get; set; }

    public IActionCommand SearchCommand
    {
        get;
    }

    public string SearchText
    {
        get => _searchText;
        // Non-empty text does not reload anything; the list is rebuilt by SearchCommand. Clearing
        // the text back to empty reloads at once through RefreshContactsIfSearchEmpty.
        set => SetProperty(ref _searchText, value, RefreshContactsIfSearchEmpty);
    }

    public IActionCommand<ContactModel> SelectCommand
    {
        get;
    }

    public ContactModel SelectedContact
    {
        get => _selectedContact;
        set => SetProperty(ref _selectedContact, value);
    }

    public List<ContactType> SelectedContactTypes
    {
        get => _selectedContactTypes;
        // Assigning a new list, as the filter dialog does, reloads the contacts from the service
        // through RefreshContacts.
        set => SetProperty(ref _selectedContactTypes, value, RefreshContacts);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        private set => SetProperty(ref _isRefreshing, value);
    }
    public IActionCommand<ContactModel> ToggleFavoriteCommand
    {
        get;
    }

    public ContactListControlViewModel(IAddressBookService addressBookService,
                                       IValueSelectionService valueSelectionService,
                                       IThreadService threadService,
                                       IUserIdentityClaimsService userIdentityClaimsService,
                                       ICommandBuilder commandBuilder,
                                       ILogger<ContactListControlViewModel> logger)
        : base(commandBuilder)
    {
        _threadService = threadService;
        _addressBookService = addressBookService;
        _valueSelectionService = valueSelectionService;
        // Both flags feed the callPrivilege term of ShouldDisplayContact. Without _userCanCall no
        // contact passes the filter.
        _userCanCallIntercom = userIdentityClaimsService.HasPrivilege("{00000999-D71E-40FB-AB81-2FB8A2B9A5F3}");
        _userCanCall = userIdentityClaimsService.HasPrivilege("{00000999-48E7-4ABD-9EFE-81414D0D098D}");
        FilteredContacts = [];
        _logger = logger;
        ToggleFavoriteCommand = commandBuilder.Build<ContactModel>(OnToggleFavoriteCommandExecute);
        // Filter and search are disabled while IsBusy is set. UpdateContactListAsync clears IsBusy
        // in its finally block.
        FilterCommand = commandBuilder.Build(OnFilterCommandExecute, () => !IsBusy);
        SearchCommand = commandBuilder.Build(RefreshContacts, () => !IsBusy);
        // Handlers are attached here and detached only in Destroy when destroying is true.
        Subscribe();
        SelectCommand = commandBuilder.Build<ContactModel>(OnSelectCommandExecute);
    }

    private void OnContactUpdated(object sender, Contact updatedContact)
    {
        // The contact is wrapped in a new ContactModel. UpdateFilteredListAsync later matches it
        // to the displayed item by Id, not by reference.
        ContactModel updatedContactModel = ContactModel.FromData(updatedContact);

        UpdateFilteredListAsync(updatedContactModel).OnException(ex => _logger.LogError(ex, "An exception has occurred while adding contacts")).FireAndForget();
    }

    private async void OnFilterCommandExecute()
    {
        try
        {
            IsBusy = true;
            // Every ContactType value is offered in the dialog. The current SelectedContactTypes
            // is shown as the starting selection.
            List<ContactType> possibleTypes = Enum.GetValues(typeof(ContactType)).Cast<ContactType>().ToList();

            await _valueSelectionService
                .Title(ResourcesProvider.GetString("STR_FILTERS", false))
                .WithSelectionMode(Lantedor.Mobile.Interfaces.Services.SelectionModeFlags.Multiple)
                .WithValueSelectionFactory<ContactType>(builder => builder.UseDisplayNameConverter(new ContactTypeToStringConverter())
                                                                          .UseIconConverter(new ContactTypeToGlyphConverter())
                                                                          .SelectFrom(possibleTypes)
                                                                          .WithInitialSelection(SelectedContactTypes))
                .RunWithEnumerableResult(entityTypesResult =>
                                         {
                                             // Setting the property runs RefreshContacts, so
                                             // choosing new types reloads the list from the
                                             // service.
                                             SelectedContactTypes = entityTypesResult.ToList();
                                         });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An exception has occurred while removing contacts");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnSelectCommandExecute(ContactModel selectedContact)
    {
        try
        {
            // Does nothing until a callback is set through SetContactSelectionAction. Exceptions
            // thrown by the callback are logged and not rethrown.
            _contactSelectionAction?.Invoke(selectedContact);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while selecting contact {caller}", this);
        }
    }

    private void OnToggleFavoriteCommandExecute(ContactModel contact)
    {
        // Only sends the inverted IsFavorite value to the service. The displayed list changes only
        // when the service raises ContactUpdated or ContactsUpdated.
        _addressBookService.SetFavoriteAsync(contact.Id, !contact.IsFavorite).OnException(ex => _logger.LogError(ex, "An exception has occurred while toggling contact s favorite status")).FireAndForget();
    }

    public void ClearSelection()
    {
        SelectedContact = null;
    }

    public void SetContactSelectionAction(Action<ContactModel> contactSelectionAction)
    {
        _contactSelectionAction = contactSelectionAction;
    }

    public Task InitializeAsync()
    {
        // The load is started fire-and-forget. The returned task is already complete, so awaiting
        // InitializeAsync does not wait for the contacts.
        RefreshContacts();
        return Task.CompletedTask;
    }

    public override Task InitializeAsync(Lantedor.Mobile.Core.Navigation.NavigationParameters parameters) => InitializeAsync();

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        // Event handlers are removed and the semaphore disposed only for a real destroy.
        if (destroying)
        {
            Unsubscribe();
            _contactSemaphore.Dispose();
        }
    }

    private void RefreshContacts()
    {
        // Errors are logged rather than thrown because callers, such as property setters and
        // commands, do not await this.
        RefreshContactsAsync().OnException(ex => _logger.LogError(ex, "An exception has occurred while refreshing contacts")).FireAndForget();
    }

    private async Task RefreshContactsAsync()
    {
        // Set here and again inside UpdateContactListAsync. Because that method also clears the
        // flag in its own finally block, the flag can drop before this method's finally runs.
        IsRefreshing = true;

        try
        {
            IEnumerable<Contact> contacts = await _addressBookService.GetContactsAsync();
            await UpdateContactListAsync(contacts);
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    private void OnContactsUpdated(object sender, IEnumerable<Contact> e)
    {
        UpdateContactListAsync(e).OnException(ex => _logger.LogError(ex, "An exception has occurred while refreshing contacts")).FireAndForget();
    }

    private async Task UpdateContactListAsync(IEnumerable<Contact> contacts)
    {
        try
        {
            IsRefreshing = true;
            // Conversion, filtering and sorting happen before entering the semaphore. For example,
            // "Anna" with extensions 20 and 12 sorts as 12 then 20, ahead of "Bob".
            List<ContactModel> contactModels =
                contacts.Select(contact => ContactModel.FromData(contact))
                        .Where(ShouldDisplayContact)
                        .OrderBy(contact => contact.Name)
                        .ThenBy(contact => contact.Extension)
                        .ToList();

            await _contactSemaphore.RunSafe(() =>
                                            {
                                                _threadService.InvokeOnMainThread(() =>
                                                                                  {
                                                                                      // A destroy may have happened while the load was
                                                                                      // awaited. Skipping the work then keeps the
                                                                                      // destroyed instance from being changed.
                                                                                      if (IsDestroyed)
                                                                                      {
                                                                                          return;
                                                                                      }

                                                                                      // The old selection is saved, then cleared and set
                                                                                      // again. The selected object becomes the item in the
                                                                                      // new collection with the same Id. If that contact
                                                                                      // is now filtered out, the old instance is put back.
                                                                                      ContactModel currentSelection = SelectedContact;
                                                                                      FilteredContacts = new ObservableCollection<ContactModel>(contactModels);
                                                                                      SelectedContact = null;

                                                                                      if (currentSelection is not null)
                                                                                      {
                                                                                          SelectedContact =
                                                                                              FilteredContacts.FirstOrDefault(contact => contact.Id == currentSelection.Id) ??
                                                                                              currentSelection;
                                                                                      }
                                                                                  });
                                            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An exception has occurred while refreshing contacts");
        }
        finally
        {
            IsRefreshing = false;
            // IsBusy is reset here whatever set it, including the filter dialog.
            IsBusy = false;
        }
    }

    private void RefreshContactsIfSearchEmpty()
    {
        // Only an exactly empty string triggers a reload. Text made of whitespace does not.
        if (SearchText == string.Empty)
        {
            RefreshContacts();
        }
    }

    private bool ShouldDisplayContact(ContactModel contact)
    {
        // With an empty SearchText both Contains checks are true, so the search places no limit.
        bool typeFilter = SelectedContactTypes.Contains(contact.Type);
        bool nameFilter = contact.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase);
        // Example: SearchText "12" matches the name "Front Desk" through its extension 1204, even
        // though the name itself does not contain "12".
        bool extensionFilter = contact.Extension.ToString().Contains(SearchText, StringComparison.InvariantCultureIgnoreCase);
        bool favoriteFilter = !OnlyShowFavorites || (OnlyShowFavorites && contact.IsFavorite);
        // Intercom contacts need both privileges, while every other type needs only _userCanCall.
        // A user with _userCanCall but not _userCanCallIntercom sees no intercoms.
        bool callPrivilege = _userCanCall && (_userCanCallIntercom || contact.Type != ContactType.Intercom);

        // The name and extension checks are joined by "or". Every other condition must hold.
        return (typeFilter && (nameFilter || extensionFilter)) && favoriteFilter && callPrivilege;
    }

    private void Subscribe()
    {
        _addressBookService.ContactUpdated += OnContactUpdated;
        _addressBookService.ContactsUpdated += OnContactsUpdated;
    }

    private void Unsubscribe()
    {
        _addressBookService.ContactUpdated -= OnContactUpdated;
        _addressBookService.ContactsUpdated -= OnContactsUpdated;
    }

    // Handles one changed contact against the current filters. If it is not shown and now matches,
    // it is added. If it is shown and no longer matches, it is removed. If it is shown and still
    // matches, the existing item is updated in place. If it is not shown and does not match,
    // nothing changes.
    private async Task UpdateFilteredListAsync(ContactModel contactToAddUpdateOrDelete)
    {
        await _contactSemaphore.RunSafe(() =>
                                        {
                                            bool shouldDisplay = ShouldDisplayContact(contactToAddUpdateOrDelete);
                                            bool contactIsInDisplayList = FilteredContacts.TryFind(out ContactModel contact, c => c.Id == contactToAddUpdateOrDelete.Id);
                                            bool shouldAddContact = !contactIsInDisplayList && shouldDisplay;
                                            bool shouldRemoveContact = contactIsInDisplayList && !shouldDisplay;
                                            bool shouldUpdateContact = contactIsInDisplayList && shouldDisplay;

                                            if (shouldAddContact)
                                            {
                                                // Add appends at the end. Name and extension order
                                                // is applied only by a full rebuild in
                                                // UpdateContactListAsync.
                                                FilteredContacts.Add(contactToAddUpdateOrDelete);
                                            }
                                            else if (shouldRemoveContact)
                                            {
                                                FilteredContacts.Remove(contact);
                                            }
                                            else if (shouldUpdateContact)
                                            {
                                                // The displayed instance is kept and updated in
                                                // place, so a selection or binding that points at it
                                                // remains valid.
                                                contact.Update(contactToAddUpdateOrDelete);
                                            }
                                        });
    }
}
