/*
 * Names intrusion input properties, extending InputDeviceEntityFields, so InputState, the
 * DeviceEntityFields names and the EntityFields names all resolve through this class.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class IntrusionInputDeviceEntityFields : InputDeviceEntityFields
    {
        public const string AlarmStateField = "AlarmState";
        public const string BypassedStateField = "BypassedState";
        public const string CapabilitiesField = "Capabilities";
        /// <summary>
        /// The four InputType names are separate keys.
        /// </summary>
        public const string InputTypeField = "InputType";
        public const string InputTypeCustomIconField = "InputTypeCustomIcon";
        public const string InputTypeIdField = "InputTypeId";
        public const string InputTypeNameField = "InputTypeName";
    }
}
