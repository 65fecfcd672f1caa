/*
 * Names the properties of an intrusion area as string constants over those from EntityFields. They
 * cover alarm state and triggers, arming, inputs and links to the intrusion unit.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class IntrusionAreaEntityFields : EntityFields
    {
        public const string AlarmStateField = "AlarmState";
        public const string AlarmTriggeringInputField = "AlarmTriggeringInput";
        public const string AlarmTriggeringOutputField = "AlarmTriggeringOutput";
        public const string ArmingStateField = "ArmingState";
        public const string CapabilitiesField = "Capabilities";
        public const string ExtensionStatusField = "ExtensionStatus";
        /// <summary>
        /// InputActive and InputTrouble are separate names.
        /// </summary>
        public const string InputActiveField = "InputActive";
        public const string InputTroubleField = "InputTrouble";
        public const string IntrusionUnitField = "IntrusionUnit";
        /// <summary>
        /// IsArmed and ArmingState above are distinct keys.
        /// </summary>
        public const string IsArmedField = "IsArmed";
        public const string IsBypassedField = "IsBypassed";
        public const string PhysicalNameField = "PhysicalName";
        public const string SynergisAreaField = "SynergisArea";
    }
}
