/*
 * Timezone event for identity validation that carries the Guids of the area, cardholder, door,
 * door side and unit, each bound to its wire field name.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIdentityValidationEvent : ITimezoneEvent
    {
        [Field("Area")]
        Guid Area { get; set; }

        [Field("Cardholder")]
        Guid Cardholder { get; set; }

        [Field("Door")]
        Guid Door { get; set; }

        [Field("DoorSide")]
        Guid DoorSide { get; set; }

        [Field("Unit")]
        Guid Unit { get; set; }
    }
}
