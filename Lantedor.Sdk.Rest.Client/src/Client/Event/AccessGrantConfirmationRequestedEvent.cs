/*
 * Adds a double BiometricScore to IdentityValidationEvent and tags the class with the
 * AccessGrantConfirmationRequested event name.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    [Event("AccessGrantConfirmationRequested")]
    public class AccessGrantConfirmationRequestedEvent : IdentityValidationEvent, IAccessGrantConfirmationRequestedEvent, IIdentityValidationEvent, ITimezoneEvent, IRoutableEvent, IEventBase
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
        /// Seeds BiometricScore with 0.0 after the base defaults, so a score that was never set
        /// reads as zero.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("BiometricScore", (Newtonsoft.Json.Linq.JToken)0.0);
        }
    }
}
