/*
 * Adds an area direction and a door side, both Guids, to CardholderEvent and tags the class with
 * the CardholderAntipassback event name. Its door side key is DoorSideGuid, as in AccessEvent, not
 * the DoorSide key used by CardholderAccessEvent.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    [Event("CardholderAntipassback")]
    public class CardholderAntipassbackEvent : CardholderEvent, ICardholderAntipassbackEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("AreaDirectionGuid")]
        public Guid AreaDirectionGuid
        {
            get
            {
                return this.GetField<Guid>("AreaDirectionGuid");
            }
            set
            {
                this.SetField(value, "AreaDirectionGuid");
            }
        }

        [Field("DoorSideGuid")]
        public Guid DoorSideGuid
        {
            get
            {
                return this.GetField<Guid>("DoorSideGuid");
            }
            set
            {
                this.SetField(value, "DoorSideGuid");
            }
        }

        /// <summary>
        /// The base call seeds Cardholder, and the two identifiers here then start as Guid.Empty.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("AreaDirectionGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("DoorSideGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
        }
    }
}
