/*
 * Base for events tied to one cardholder, identified by Guid.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderEvent : ITimezoneEvent, IRoutableEvent, IEventBase
    {
        Guid Cardholder { get; set; }
    }

} // namespace
