/*
 * Unit tests for the intercom module's local logic, with no server: the call mode read from an SDP
 * offer, the contact list view model's search, privilege filter and favourites, the address book
 * service's recovery after a failed fetch, and the contact sanitizer. The list tests run over
 * Book, which wires one AddressBookService to the in-memory Api and to Claims. Every list built
 * from the same Book shares that service, which is how a toggle in one list reaches the favourites
 * list.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.SDP;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Sipelia.Services.AddressBook;
using Lantedor.Mobile.Sipelia.Services.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Workspace.Calls;
using Microsoft.Extensions.Logging.Abstractions;
using Contact = Lantedor.Mobile.Sipelia.Data.Domain.Contact;

namespace Lantedor.Tests.Sipelia;

/// <summary>
/// Intercom: the media of an incoming call as its offer announces it, and the address book list
/// (search by name or extension, privileges, favourites and their toggle).
/// </summary>
public class SipeliaTests
{
    /// <summary>
    /// A minimal offer with one audio m-line on port 9 and sendrecv; each case below appends a
    /// video section to it.
    /// </summary>
    private const string Audio = "v=0\r\no=- 1 1 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\nm=audio 9 UDP/TLS/RTP/SAVPF 111\r\na=sendrecv\r\n";

    /// <summary>
    /// Video is expected only for a video section with a non-zero port and a direction other than
    /// inactive. Port 0, a=inactive and an empty offer all give audio, while sendonly still counts
    /// as video.
    /// </summary>
    [Theory]
    [InlineData(Audio, CallMode.Audio)]
    [InlineData(Audio + "m=video 9 UDP/TLS/RTP/SAVPF 96\r\na=sendrecv\r\n", CallMode.Video)]
    [InlineData(Audio + "m=video 9 UDP/TLS/RTP/SAVPF 96\r\na=sendonly\r\n", CallMode.Video)]
    [InlineData(Audio + "m=video 0 UDP/TLS/RTP/SAVPF 96\r\n", CallMode.Audio)]
    [InlineData(Audio + "m=video 9 UDP/TLS/RTP/SAVPF 96\r\na=inactive\r\n", CallMode.Audio)]
    [InlineData("", CallMode.Audio)]
    public void AnIncomingCallIsVideoOnlyWhenItsOfferCarriesALiveVideoStream(string offer, CallMode expected)
    {
        var resolver = new SDPCallModeResolutionService(NullLogger<SDPCallModeResolutionService>.Instance, new SDPService());

        Assert.Equal(expected, resolver.ResolveCallModeFromSDP(offer));
    }

    /// <summary>
    /// The expected names come out sorted by name, not in Book's order, and never include Me. "100"
    /// matches extensions 1001 and 1002; without the intercom privilege both intercoms are gone,
    /// leaving Guard post.
    /// </summary>
    [Theory]
    [InlineData("lob", true, new[] { "Lobby" })]
    [InlineData("100", true, new[] { "Guard post", "Reception desk" })]
    [InlineData("", true, new[] { "Guard post", "Lobby", "Reception desk" })]
    [InlineData("", false, new[] { "Guard post" })]
    public void TheContactListMatchesTheSearchOnNameOrExtensionAndHidesIntercomsWithoutThePrivilege(string search, bool canCallIntercoms, string[] expected)
    {
        var book = new Book(canCallIntercoms);
        var list = book.List(onlyFavorites: false);

        // The text is set first, and the search command then applies it to FilteredContacts.
        list.SearchText = search;
        list.SearchCommand.Execute();

        Assert.Equal(expected, list.FilteredContacts.Select(contact => contact.Name));
    }

    [Fact]
    public void TogglingAFavouriteTellsTheServerAndUpdatesTheFavouritesList()
    {
        var book = new Book(canCallIntercoms: true);
        var contacts = book.List(onlyFavorites: false);
        // Both lists come from the same Book and so share one service; at the start only Reception
        // desk is a favourite.
        var favorites = book.List(onlyFavorites: true);
        Assert.Equal(new[] { "Reception desk" }, favorites.FilteredContacts.Select(contact => contact.Name));

        // Toggles Guard post on and then Reception desk off, the same order in which the requests
        // are checked below.
        contacts.ToggleFavoriteCommand.Execute(contacts.FilteredContacts.Single(contact => contact.Name == "Guard post"));
        contacts.ToggleFavoriteCommand.Execute(contacts.FilteredContacts.Single(contact => contact.Name == "Reception desk"));

        Assert.Equal(new[] { (Book.Guard, true), (Book.Reception, false) }, book.Api.FavoriteRequests);
        Assert.Equal(new[] { "Guard post" }, favorites.FilteredContacts.Select(contact => contact.Name));
    }

    [Fact]
    public async Task AFailedContactFetchLeavesTheAddressBookReadableAndARefreshFillsIt()
    {
        // With Fails set, GetContactsAsync returns a faulted task; the service is expected to give
        // an empty list instead of throwing.
        var api = new Api { Fails = true };
        var service = new AddressBookService(api, new Claims(Guid.NewGuid(), canCallIntercoms: true));

        Assert.Empty(await service.GetContactsAsync());

        api.Fails = false;
        api.Contacts = [new Contact(Book.Guard, "Guard post", 1002, ContactType.User, ContactStatus.Available, ContactMobileStatus.NoStatus, false)];
        // The refresh fetches again now that the Api succeeds, and the next read shows the new
        // contact.
        await service.RefreshContactsAsync();

        Assert.Equal(new[] { "Guard post" }, (await service.GetContactsAsync()).Select(contact => contact.Name));
    }

    [Fact]
    public void AServiceUserWithAnUnknownStatusIsDroppedAndTheOtherContactsAreKept()
    {
        // Status 99 is outside the enum's named values, and only that contact is expected to be
        // dropped.
        var contacts = new ContactSanitizer().Sanitize(
        [
            new ExternalContact(Guid.NewGuid(), "Lobby", "2003", ExternalContactType.Intercom, ExternalContactStatus.Available, ExternalContactMobileStatus.NoStatus, true, false, false),
            new ExternalContact(Guid.NewGuid(), "ServiceUser", "2004", ExternalContactType.User, (ExternalContactStatus)99, ExternalContactMobileStatus.NoStatus, true, false, false),
        ]);

        Assert.Equal(new[] { "Lobby" }, contacts.Select(contact => contact.Name));
    }

    /// <summary>The address book service over a server answering three contacts and the signed-in user.</summary>
    private sealed class Book
    {
        /// <summary>
        /// Static readonly, so these ids are drawn once per test run and shared by every Book and
        /// by the favourite requests checked above.
        /// </summary>
        public static readonly Guid Reception = Guid.NewGuid();
        public static readonly Guid Guard = Guid.NewGuid();
        private static readonly Guid Me = Guid.NewGuid();
        private readonly Claims _claims;
        private readonly AddressBookService _service;

        /// <summary>
        /// The Api property initializer runs before this constructor body, so Api is already set
        /// when its contacts are assigned.
        /// </summary>
        public Book(bool canCallIntercoms)
        {
            Api.Contacts =
            [
                new Contact(Reception, "Reception desk", 1001, ContactType.Intercom, ContactStatus.Available, ContactMobileStatus.NoStatus, true),
                new Contact(Guard, "Guard post", 1002, ContactType.User, ContactStatus.Offline, ContactMobileStatus.NoStatus, false),
                new Contact(Guid.NewGuid(), "Lobby", 2003, ContactType.Intercom, ContactStatus.Available, ContactMobileStatus.NoStatus, false),
                new Contact(Me, "Me", 1000, ContactType.User, ContactStatus.Available, ContactMobileStatus.NoStatus, false),
            ];
            // Me is the claims user's id; the expected lists never show the Me contact.
            _claims = new Claims(Me, canCallIntercoms);
            _service = new AddressBookService(Api, _claims);
        }

        public Api Api { get; } = new();

        public ContactListControlViewModel List(bool onlyFavorites)
        {
            var list = new ContactListControlViewModel(_service, null, new ThreadService(), _claims, new CommandBuilder(),
                NullLogger<ContactListControlViewModel>.Instance) { OnlyShowFavorites = onlyFavorites };
            // Blocks until the view model has loaded its contacts, so the list is already filled
            // when it is returned.
            list.InitializeAsync().Wait();
            return list;
        }
    }

    private sealed class Api : IAddressBookApiService
    {
        public List<Contact> Contacts { get; set; } = [];
        public List<(Guid, bool)> FavoriteRequests { get; } = [];
        public bool Fails { get; set; }

        /// <summary>
        /// Returns each contact's Clone() in a new list; the failing branch returns a faulted task
        /// instead of throwing during the call.
        /// </summary>
        public Task<Result<IEnumerable<Contact>>> GetContactsAsync() => Fails
            ? Task.FromException<Result<IEnumerable<Contact>>>(new InvalidOperationException("The server is unreachable."))
            : Task.FromResult(Result<IEnumerable<Contact>>.CreateSuccess(Contacts.Select(contact => (Contact)contact.Clone()).ToList()));

        /// <summary>
        /// Records each request in call order and always reports success.
        /// </summary>
        public Task<bool> SetIsFavoriteAsync(Guid contactId, bool isFavorite)
        {
            FavoriteRequests.Add((contactId, isFavorite));
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// UserToken is null and ClaimsChanged never fires; only the two privileges below are granted,
    /// the second one only when canCallIntercoms is set.
    /// </summary>
    private sealed class Claims(Guid userId, bool canCallIntercoms) : IUserIdentityClaimsService
    {
        public event EventHandler ClaimsChanged { add { } remove { } }
        public Guid? UserId => userId;
        public string UserName => "admin";
        public TokenInfo UserToken => null;

        // Calling, and calling intercoms.
        public bool HasPrivilege(string privilegeId) =>
            privilegeId == "{00000999-48E7-4ABD-9EFE-81414D0D098D}" || (canCallIntercoms && privilegeId == "{00000999-D71E-40FB-AB81-2FB8A2B9A5F3}");
    }
}
