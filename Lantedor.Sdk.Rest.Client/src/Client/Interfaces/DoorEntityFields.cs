/*
 * Collects the property names of a door entity as string constants over those from EntityFields.
 * The values repeat the constant names without the Field suffix, and fall into behavior, relock,
 * grant time, mask and request-to-exit groups.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DoorEntityFields : EntityFields
    {
        /// <summary>
        /// The behavior and relock names match DoorTemplateEntityFields string for string, but the
        /// two classes declare them separately, so changing one leaves the other as it is.
        /// </summary>
        public const string DoorForcedBehaviorField = "DoorForcedBehavior";
        public const string DoorHeldBehaviorField = "DoorHeldBehavior";
        public const string DoorLockField = "DoorLock";
        public const string DoorOpenedField = "DoorOpened";
        public const string DoorRelockDelayField = "DoorRelockDelay";
        public const string DoorRelockOnCloseField = "DoorRelockOnClose";
        public const string DoorSensorField = "DoorSensor";
        /// <summary>
        /// The grant time names are four distinct keys: two EntrySensor ones,
        /// ExtendedGrantTimeField and NormalGrantTimeField.
        /// </summary>
        public const string EntrySensorExtendedGrantTimeField = "EntrySensorExtendedGrantTime";
        public const string EntrySensorStandardGrantTimeField = "EntrySensorStandardGrantTime";
        public const string ExtendedGrantTimeField = "ExtendedGrantTime";
        public const string InterfaceModuleField = "InterfaceModule";
        public const string IsLockedField = "IsLocked";
        public const string IsLockSensorUnsecuredField = "IsLockSensorUnsecured";
        public const string MaintenanceModeActiveField = "MaintenanceModeActive";
        public const string MainUnitField = "MainUnit";
        public const string ManualStationPulledField = "ManualStationPulled";
        /// <summary>
        /// The two Mask names equal those in DoorTemplateEntityFields.
        /// </summary>
        public const string MaskAccessWhenUnlockedByScheduleField = "MaskAccessWhenUnlockedBySchedule";
        public const string MaskDoorOpenTooLongWhenUnlockedByScheduleField = "MaskDoorOpenTooLongWhenUnlockedBySchedule";
        public const string MaximumDelayBetweenSwipesField = "MaximumDelayBetweenSwipes";
        public const string NormalGrantTimeField = "NormalGrantTime";
        public const string RexHoldOffAfterClosedDelayField = "RexHoldOffAfterClosedDelay";
        public const string RexHoldOffAfterGrantDelayField = "RexHoldOffAfterGrantDelay";
        /// <summary>
        /// "RexHoldoffWhileOpened" has a lowercase o in Holdoff, unlike the two RexHoldOff names
        /// above; the value keeps that spelling exactly, so it must not be rebuilt from them.
        /// </summary>
        public const string RexHoldoffWhileOpenedField = "RexHoldoffWhileOpened";
        public const string UnlockOnRexField = "UnlockOnRex";
    }
}
