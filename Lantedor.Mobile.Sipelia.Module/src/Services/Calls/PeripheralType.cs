/*
 * Names the camera and microphone peripherals; only Microphone carries a resource-key text label.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Sipelia.Services.Calls;
public enum PeripheralType
{
    Camera,
    [Text("STE_LABEL_MICROPHONE", isResourceKey: true)]
    Microphone,
}
