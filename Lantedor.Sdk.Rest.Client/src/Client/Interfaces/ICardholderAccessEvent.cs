/*
 * Cardholder event raised at an access point, adding a door side, the credentials used, a wrong
 * PIN string, a duress flag and a license plate match flag.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderAccessEvent : ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        Guid AccessPoint { get; set; }
        IList<Guid> Credentials { get; set; }
        Guid DoorSide { get; set; }
        bool LicensePlateExactMatch { get; set; }
        bool UnderDuress { get; set; }
        string WrongPin { get; set; }
    }
} // namespace
