/*
 * Cardholder event carrying the Guids of an area direction and a door side.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderAntipassbackEvent : ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        Guid AreaDirectionGuid { get; set; }
        Guid DoorSideGuid { get; set; }
    }
}
