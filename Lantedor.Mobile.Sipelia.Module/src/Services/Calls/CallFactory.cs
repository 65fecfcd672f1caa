/*
 * Builds Call objects for the calling layer. CreateCallAsync looks up the contact for an extension
 * in the address book. When none is found, it substitutes a placeholder contact with a localized
 * unknown name. Both CreateCall overloads funnel into CreateCallInternal, which supplies the
 * WebRtc call factory and a per-call logger. Failures are logged and returned as null. The
 * exception is a null contact passed directly to CreateCall, which throws.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

public class CallFactory : ICallFactory
{
    IAddressBookService _addressBookService;
    IWebRtcCallFactory _webRtcCallFactory;
    ILoggerFactory _loggerFactory;
    ILogger _logger;

    public CallFactory(ILoggerFactory loggerFactory,
                             IAddressBookService addressBookService,
                             IWebRtcCallFactory webRtcCallFactory)
    {
        _addressBookService = addressBookService;
        _webRtcCallFactory = webRtcCallFactory;
        _loggerFactory = loggerFactory;
        _logger = _loggerFactory.CreateLogger<CallFactory>();
    }

    /// <summary>
    /// Any exception, including one from the address-book lookup or a null contact, is caught and
    /// logged here, so callers only ever see a call or null.
    /// </summary>
    public async Task<ICall?> CreateCallAsync(int contactExtension, CallMode callMode)
    {
        ICall? call = null;

        try
        {
            var contact = await GetContactAsync(contactExtension);

            if (contact == null)
            {
                string contactName = ResourcesProvider.GetString("STR_UNKNOWN", false);
                // The placeholder gets a fresh Guid on every call, so two calls to the same
                // unknown extension carry distinct contacts.
                contact = new Contact(Guid.NewGuid(), contactName, contactExtension, ContactType.User, ContactStatus.NoStatus, ContactMobileStatus.NoStatus, false);
            }

            call = CreateCall(contact, callMode);
        }
        catch (Exception e)
        {
            _logger.LogError(e, $"Unable to create call for contact extension {contactExtension}.");
        }

        return call;
    }

    /// <summary>
    /// Outgoing calls get a new CallId here.
    /// </summary>
    public ICall? CreateCall(Contact contact, CallMode callMode) => CreateCallInternal(contact, Guid.NewGuid(), callMode);

    /// <summary>
    /// Given an existing callId, such as one for an incoming call, the mode is VoiceAndVideo unless
    /// one is given.
    /// </summary>
    public ICall? CreateCall(Contact contact, Guid callId, CallMode callMode = CallMode.VoiceAndVideo) => CreateCallInternal(contact, callId, callMode);

    /// <summary>
    /// The Call constructor throws when the WebRtc call factory is null; that is logged below and
    /// turns into a null result.
    /// </summary>
    private ICall? CreateCallInternal(Contact contact, Guid callId, CallMode callMode)
    {
        if (contact == null)
            throw new ArgumentNullException("Contact can t be null");

        Call? call = null;

        try
        {
            call = new Call(_webRtcCallFactory, contact, _loggerFactory.CreateLogger<Call>(), callId, callMode);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to create call from contact.");
        }

        return call;
    }

    private Task<Contact?> GetContactAsync(int contactExtension) => _addressBookService.GetContactAsync(contactExtension);
}
