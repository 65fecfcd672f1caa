/*
 * Lists the property names of a door template as string constants over those from EntityFields.
 * Many values match DoorEntityFields, while the Is...Enabled flags, the Alpha and Beta side escort
 * names and the entry time names occur only here.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DoorTemplateEntityFields : EntityFields
    {
        public const string DoorForcedBehaviorField = "DoorForcedBehavior";
        public const string DoorHeldBehaviorField = "DoorHeldBehavior";
        /// <summary>
        /// "DoorHeldOpenDelay" has no counterpart in DoorEntityFields.
        /// </summary>
        public const string DoorHeldOpenDelayField = "DoorHeldOpenDelay";
        public const string DoorRelockDelayField = "DoorRelockDelay";
        public const string DoorRelockOnCloseField = "DoorRelockOnClose";
        /// <summary>
        /// Alpha and Beta side escort rules are two separate names.
        /// </summary>
        public const string EnforceVisitorEscortRulesAlphaSideField = "EnforceVisitorEscortRulesAlphaSide";
        public const string EnforceVisitorEscortRulesBetaSideField = "EnforceVisitorEscortRulesBetaSide";
        /// <summary>
        /// The entry time names differ from the EntrySensor grant time names of DoorEntityFields,
        /// so they do not interchange.
        /// </summary>
        public const string ExtendedEntryTimeField = "ExtendedEntryTime";
        public const string ExtendedGrantTimeField = "ExtendedGrantTime";
        public const string GrantOnRexField = "GrantOnRex";
        public const string InterfaceModuleDeviceDefinitionField = "InterfaceModuleDeviceDefinition";
        /// <summary>
        /// The five Is...Enabled names and IsDefaultField are separate flags.
        /// </summary>
        public const string IsAccessRulesEnabledField = "IsAccessRulesEnabled";
        public const string IsDefaultField = "IsDefault";
        public const string IsDoorPropertiesEnabledField = "IsDoorPropertiesEnabled";
        public const string IsHardwareMappingEnabledField = "IsHardwareMappingEnabled";
        public const string IsHardwareSettingsEnabledField = "IsHardwareSettingsEnabled";
        public const string MaskAccessWhenUnlockedByScheduleField = "MaskAccessWhenUnlockedBySchedule";
        public const string MaskDoorOpenTooLongWhenUnlockedByScheduleField = "MaskDoorOpenTooLongWhenUnlockedBySchedule";
        public const string MaximumDelayBetweenSwipesField = "MaximumDelayBetweenSwipes";
        public const string NormalEntryTimeField = "NormalEntryTime";
        public const string NormalGrantTimeField = "NormalGrantTime";
        public const string RexHoldOffAfterClosedDelayField = "RexHoldOffAfterClosedDelay";
        public const string RexHoldOffAfterGrantDelayField = "RexHoldOffAfterGrantDelay";
        public const string RexHoldoffWhileOpenedField = "RexHoldoffWhileOpened";
    }
}
