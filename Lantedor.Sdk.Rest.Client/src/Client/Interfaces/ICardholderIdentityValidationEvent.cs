/*
 * Cardholder event carrying Guids for the access point, area, door, door side and unit involved.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderIdentityValidationEvent : ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        Guid AccessPoint { get; set; }
        Guid Area { get; set; }
        Guid Door { get; set; }
        Guid DoorSide { get; set; }
        Guid Unit { get; set; }
    }
} // namespace
