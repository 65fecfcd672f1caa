/*
 * Adds InputState to the DeviceEntityFields names; IntrusionInputDeviceEntityFields builds on this
 * class.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class InputDeviceEntityFields : DeviceEntityFields
    {
        public const string InputStateField = "InputState";
    }
}
