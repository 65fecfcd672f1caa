/*
 * Caches address-book contacts in memory, keyed by contact id, and refreshes them from the API
 * service. The constructor starts a fetch that raises no event. A 30-second timer runs only while
 * ContactsUpdated has subscribers; it refetches and raises ContactsUpdated with the new values.
 * Every read and SetFavoriteAsync first awaits the latest fetch task and ignores its failure, so
 * callers see the result of that fetch, or the earlier cache if it failed. A fetch replaces the
 * whole dictionary and drops the signed-in user's own contact. A favourite change updates the
 * cache first and the remote second.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Timers;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Microsoft.Maui.Controls;
using Timer = System.Timers.Timer;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook
{
    /// <summary>
    /// The Address Book service.
    /// </summary>
    public sealed class AddressBookService : IAddressBookService
    {
        /// <summary>
        /// 30,000 ms, so a 30-second refresh period.
        /// </summary>
        private const int TimerIntervalInMS = 30_000;
        private readonly IAddressBookApiService _apiService;
        private readonly Guid? _userId;
        private readonly Timer _updateTimer;
        /// <summary>
        /// Replaced, not cleared, on each successful fetch, so an enumeration already taken from
        /// the old values is unaffected.
        /// </summary>
        private ConcurrentDictionary<Guid, Contact> _contacts;
        /// <summary>
        /// Latest fetch task from the constructor, the timer or RefreshContactsAsync; readers await
        /// whichever was assigned last.
        /// </summary>
        private Task? ContactsBeingFetched;

        /// <inheritdoc />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public event EventHandler<Contact>? ContactUpdated;

        /// <inheritdoc />
        public event EventHandler<IEnumerable<Contact>>? ContactsUpdated
        {
            add
            {
                _contactsUpdated += value;
                // The first subscriber starts periodic refreshing.
                if (!_updateTimer.Enabled)
                    _updateTimer.Start();
            }
            remove
            {
                _contactsUpdated -= value;
                // Refreshing stops only when the last subscriber leaves and the delegate becomes
                // null.
                if (_contactsUpdated is null && _updateTimer.Enabled)
                    _updateTimer.Stop();
            }
        }

        private event EventHandler<IEnumerable<Contact>>? _contactsUpdated;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressBookService"/> class.
        /// </summary>
        /// <param name="apiService">The address book api service.</param>
        /// <param name="userIdentityClaimsService">The user identity claims service.</param>
        public AddressBookService(IAddressBookApiService apiService, IUserIdentityClaimsService userIdentityClaimsService)
        {
            _apiService = apiService;
            _userId = userIdentityClaimsService.UserId;

            _updateTimer = new Timer(TimerIntervalInMS);
            _updateTimer.Elapsed += OnTimerElapsed;

            _contacts = new ConcurrentDictionary<Guid, Contact>();
            FireAndForgetRefresh(shouldRaiseEvent: false);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!IsDisposed)
            {
                try
                {
                    // Set before the teardown, so the flag is true even if disposing the timer
                    // throws.
                    IsDisposed = true;

                    _updateTimer.Stop();
                    _updateTimer.Elapsed -= OnTimerElapsed;
                    _updateTimer.Dispose();
                }
                catch (Exception ex)
                {
                    Application.Current.Trace("An exception has occured in the destroy operation", ex);
                }
            }
        }

        /// <inheritdoc />
        public async Task<Contact?> GetContactAsync(Guid contactId)
        {
            await FetchingIsCompletedAsync();
            _contacts.TryGetValue(contactId, out var contact);
            return contact;
        }

        /// <inheritdoc />
        public async Task<Contact?> GetContactAsync(int contactExtension)
        {
            await FetchingIsCompletedAsync();
            // With no match, FirstOrDefault yields a default pair whose Value is null. If several
            // contacts share an extension, whichever the dictionary enumerates first wins.
            var keyValueContactPair = _contacts.FirstOrDefault(contact => contact.Value.Extension == contactExtension);
            return keyValueContactPair.Value;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<Contact>> GetContactsAsync()
        {
            await FetchingIsCompletedAsync();
            return _contacts.Values;
        }

        /// <inheritdoc />
        public async Task<bool> SetFavoriteAsync(Guid contactId, bool isFavorite)
        {
            // Waiting first ensures the favourite is set on freshly fetched data and not
            // overwritten by that fetch's replacement dictionary.
            await FetchingIsCompletedAsync();

            var isFavoriteSet = SetFavorite(contactId, isFavorite);

            if (isFavoriteSet)
            {
                // The remote call is made only when the local update happened. A remote failure is
                // only traced; the local change stays and true is still returned.
                var succeeded = await _apiService.SetIsFavoriteAsync(contactId, isFavorite);
                if (!succeeded)
                {
                    Application.Current.Trace("Warning", "Set Favorite", $"Set favorite didnt succeeded on remote");
                }
            }

            // False only when the contact id is not in the cache, and then no remote call is made.
            return isFavoriteSet;
        }

        /// <inheritdoc />
        public Task RefreshContactsAsync()
        {
            // Unlike the timer refresh, this path adds no exception handler; errors reach the
            // caller.
            ContactsBeingFetched = FetchContactsAsync(false);
            return ContactsBeingFetched;
        }

        /// <summary>
        /// Add or update the specified <paramref name="contact"/>.
        /// The list of <see cref="Contact"/> is a concurrent list, so we dont need a lock to add/update an item in the list.
        /// </summary>
        /// <param name="contact">The contact to add or update.</param>
        /// <returns>True if the contact has been added or updated. False otherwise</returns>
        private bool AddOrUpdate(Contact? contact)
        {
            // Null returns false without touching the cache.
            if (contact is null)
                return false;

            _contacts.TryGetValue(contact.Id, out var previousContactValue);
            var currentContactValue = _contacts.AddOrUpdate(contact.Id, contact, (k, con) => contact);
            // currentContactValue is the new contact. When the id was absent, previousContactValue
            // is null and Equals returns false, so ContactUpdated fires for new contacts too.
            var contactHasChanged = !currentContactValue.Equals(previousContactValue);

            if (contactHasChanged)
            {
                ContactUpdated?.Invoke(this, contact);
            }

            // True for every non-null contact, changed or not.
            return true;
        }

        private bool SetFavorite(Guid contactId, bool isFavorite)
        {
            var isFavoriteSet = false;
            if (_contacts.TryGetValue(contactId, out var contact))
            {
                // IsFavorite is set on the object returned by Clone, not on the stored reference,
                // and AddOrUpdate then swaps it in.
                var updatedContact = contact.Clone() as Contact;
                updatedContact!.IsFavorite = isFavorite;
                isFavoriteSet = AddOrUpdate(updatedContact);
            }

            return isFavoriteSet;
        }

        /// <summary>
        /// Fetch the contact list from the <see cref="IAddressBookApiService"/>.
        /// </summary>
        /// <param name="raiseContactsChanged">Whether or not to raise the <see cref="_contactsUpdated"/>.</param>
        private async Task FetchContactsAsync(bool raiseContactsChanged)
        {
            var results = await _apiService.GetContactsAsync();
            // An unsuccessful result leaves the current dictionary and raises nothing.
            if (!results.IsSuccessful)
                return;
            var contacts = results.Value;

            _contacts = new ConcurrentDictionary<Guid, Contact>();

            // With a null _userId the filter keeps every contact. TryAdd keeps the first of
            // duplicate ids.
            contacts
                .Where(contact => contact.Id != _userId)
                .ForEach(contact => _contacts.TryAdd(contact.Id, contact));

            // Only timer refreshes pass true; constructor and RefreshContactsAsync fetches stay
            // silent.
            if (raiseContactsChanged)
                _contactsUpdated?.Invoke(this, _contacts.Values);
        }

        /// <summary>
        /// Wait for the list of <see cref="Contact"/> being fetched.
        /// </summary>
        /// <returns></returns>
        private async Task FetchingIsCompletedAsync()
        {
            // Null only before any fetch has been started.
            if (ContactsBeingFetched is not null)
            {
                try
                {
                    await ContactsBeingFetched;
                }
                catch (Exception)
                {
                    // A failed fetch leaves the previous contacts in place for readers.
                }
            }
        }

        /// <summary>
        /// Exceptions are traced instead of propagated, because no caller awaits this task.
        /// </summary>
        private void FireAndForgetRefresh(bool shouldRaiseEvent)
        {
            ContactsBeingFetched = FetchContactsAsync(shouldRaiseEvent);
            ContactsBeingFetched.OnException(ex =>
            {
                Application.Current.Trace("An error occured while fetching contacts", ex);
            })
            .FireAndForget();
        }

        /// <summary>
        /// Raises ContactsUpdated on the timer's thread, not necessarily the UI thread.
        /// </summary>
        private void OnTimerElapsed(object? _, ElapsedEventArgs __) => FireAndForgetRefresh(shouldRaiseEvent: true);
    }
}
