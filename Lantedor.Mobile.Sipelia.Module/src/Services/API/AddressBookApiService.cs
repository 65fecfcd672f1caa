/*
 * Fetches the address book from a REST endpoint and converts it to domain contacts, and updates
 * one contact's favorite flag with a PUT request. Both methods send requests through the same
 * query service, which the factory creates once in the constructor. Failures never escape as
 * exceptions. The fetch returns a failed Result and the update returns false, and only exceptions
 * and invalid input are logged. On success the fetch deserializes the body into the API address
 * book model and passes its contact list through the sanitizer.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using System.Net;
using API = Lantedor.Mobile.Sipelia.Data.API;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal sealed class AddressBookApiService : IAddressBookApiService
{
    private readonly IRestQueryService _restQueryService;
    private readonly ISerializationService _serializationService;
    private readonly IContactSanitizer _contactSanitizer;
    private readonly ILogger _logger;
    /// <summary>
    /// Relative endpoint names. The favorites endpoint is extended with the contact id as a path
    /// segment.
    /// </summary>
    private const string ADDRESSBOOK_ENDPOINT = "AddressBook";
    private const string FAVORITES_ENDPOINT = "Favorites";

    public AddressBookApiService(
        ISipeliaRestQueryServiceFactory queryFactory,
        ISerializationService serializationService,
        IContactSanitizer contactSanitizer,
        ILogger<AddressBookApiService> logger
        )
    {
        _serializationService = serializationService;
        _contactSanitizer = contactSanitizer;
        _logger = logger;
        _restQueryService = queryFactory.Create();
    }

    public async Task<Result<IEnumerable<Contact>>> GetContactsAsync()
    {
        try
        {
            var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Get, ADDRESSBOOK_ENDPOINT);
            // A non-OK status or a null body falls through to the failure result below without any
            // log entry.
            if (response.StatusCode == HttpStatusCode.OK && response.Body != null)
            {
                var apiAddressBook = _serializationService.DeserializeObject<Data.API.ApiAddressBook>(response.Body);

                // The null-conditional means that if deserialization yields null, the sanitizer
                // receives null instead of this line throwing.
                var contactList = _contactSanitizer.Sanitize(apiAddressBook?.Contacts);

                return Result<IEnumerable<Contact>>.CreateSuccess(contactList);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while fetching contacts");
        }

        // Reached after a non-OK status, a null body or any caught exception.
        return Result<IEnumerable<Contact>>.CreateFailure();
    }

    public async Task<bool> SetIsFavoriteAsync(Guid contactId, bool isFavorite)
    {
        // An empty Guid is rejected before any request is sent.
        if (contactId == Guid.Empty)
        {
            _logger.LogWarning("Invalid input, Cannot update favorite status with provided data");
            return false;
        }

        try
        {
            var favoriteMessage = new Data.API.ApiFavoriteMessage(isFavorite);

            var message = _serializationService.SerializeObject(favoriteMessage);

            // For example, contact id 3f2a…-… produces the relative path "Favorites/3f2a…-…".
            var url = $"{FAVORITES_ENDPOINT}/{contactId}";

            var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Put, url, message);

            // Only 200 counts as success, so any other status, including other 2xx codes, returns
            // false.
            return response.StatusCode == HttpStatusCode.OK;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while setting contact's favorite state");

            return false;
        }
    }
}
