/*
 * Adds a double BiometricScore to CardholderIdentityValidationEvent and tags the class with the
 * CardholderAccessGrantConfirmationRequested event name. It mirrors
 * AccessGrantConfirmationRequestedEvent, but sits on the cardholder branch.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    [Event("CardholderAccessGrantConfirmationRequested")]
    public class CardholderAccessGrantConfirmationRequestedEvent : CardholderIdentityValidationEvent, ICardholderAccessGrantConfirmationRequestedEvent, ICardholderIdentityValidationEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("BiometricScore")]
        public double BiometricScore
        {
            get
            {
                return this.GetField<double>("BiometricScore");
            }
            set
            {
                this.SetField(value, "BiometricScore");
            }
        }

        /// <summary>
        /// Seeds BiometricScore with 0.0 once the base has set the cardholder, access point, area,
        /// door, door side and unit defaults.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("BiometricScore", (Newtonsoft.Json.Linq.JToken)0.0);
        }
    }
}
