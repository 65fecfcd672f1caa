namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// The Event name is a separate string from the class name, so renaming the class leaves the
    /// registered event name unchanged.
    /// </summary>
    [Event("AccessGrantConfirmationRequested")]
    public class AccessGrantConfirmationRequestedEvent : IdentityValidationEvent, IAccessGrantConfirmationRequestedEvent, IIdentityValidationEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("BiometricScore")]
        public double BiometricScore
        {
            get
            {
                return this.GetField<double>("BiometricScore".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessGrantConfirmationRequestedEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "BiometricScore".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessGrantConfirmationRequestedEvent.cs");

            }
        }

        /// <summary>
        /// The score defaults to 0.0, so a value that was never set cannot be told apart from a
        /// real zero score.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("BiometricScore", (Newtonsoft.Json.Linq.JToken)0.0);
        }
    }
}
