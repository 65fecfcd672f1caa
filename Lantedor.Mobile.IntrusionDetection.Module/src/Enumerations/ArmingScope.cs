/*
 * Four enums for the intrusion module: arming scope, arming timing, arming type and input device
 * kind. Each arming member carries a Text attribute with a string key. ArmingScopeId and
 * ArmingTypeId are the enums ArmArea takes.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.IntrusionDetection.Enumerations
{
    public enum ArmingScopeId
    {
        [Text("STE_LABEL_MASTER", true)]
        Master = 0,

        [Text("STE_LABEL_PERIMETER", true)]
        Perimeter = 1,
    }

    public enum ArmingTimingId
    {
        [Text("STE_LABEL_INSTANT", true)]
        Instant = 0,

        [Text("STE_LABEL_DEFAULT_DELAY", true)]
        DefaultDelay = 1,

        [Text("STE_LABEL_CUSTOM_DELAY", true)]
        CustomDelay = 2,
    }

    public enum ArmingTypeId
    {
        [Text("STE_LABEL_ARMING_TYPE_NORMAL", true)]
        Normal = 0,

        [Text("STE_LABEL_ARMING_TYPE_BYPASS", true)]
        Bypass = 1,

        [Text("STE_LABEL_ARMING_TYPE_FORCE", true)]
        Forced = 2,
    }

    /// <summary>
    /// Unlike the arming enums, input types carry no text keys; None = 0 is the default value.
    /// </summary>
    public enum InputType
    {
        None = 0,
        Burglary = 1,
        Door = 2,
        Fence = 3,
        Fire = 4,
        Gas = 5,
        MotionSensor = 6,
        Panic = 7,
        Virtual = 8,
        Window = 9,
    }
}
