/*
 * Names the properties of an area entity as string constants, extending the general names from
 * EntityFields. Related names sit in runs: antipassback settings, entry and exit access points,
 * first-in rules, intrusion access points and occupancy limits. AccessPermissionLevelField carries
 * the same string as in CardholderEntityFields and CardholderGroupEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AreaEntityFields : EntityFields
    {
        public const string AccessControlSupportField = "AccessControlSupport";
        public const string AccessPermissionLevelField = "AccessPermissionLevel";
        /// <summary>
        /// The four Antipassback names are separate keys; each must be used on its own, none is
        /// derived from another.
        /// </summary>
        public const string AntipassbackModeField = "AntipassbackMode";
        public const string AntipassbackScheduleField = "AntipassbackSchedule";
        public const string AntipassbackStrictField = "AntipassbackStrict";
        public const string AntipassbackTimeoutField = "AntipassbackTimeout";
        public const string CaptiveAccessPointField = "CaptiveAccessPoint";
        public const string DuressField = "Duress";
        public const string EnforceVisitorEscortRulesField = "EnforceVisitorEscortRules";
        /// <summary>
        /// Entry and exit access points are distinct names, as are the In and Out intrusion names
        /// below; the other direction always needs its own constant.
        /// </summary>
        public const string EntryAccessPointField = "EntryAccessPoint";
        public const string ExitAccessPointField = "ExitAccessPoint";
        /// <summary>
        /// The four FirstInRule names differ in their tails ("ApplySchedule", "Enabled",
        /// "UnlockScheduleOffset"), so each addresses a different property.
        /// </summary>
        public const string FirstInRuleForAccessRulesApplyScheduleField = "FirstInRuleForAccessRulesApplySchedule";
        public const string FirstInRuleForAccessRulesEnabledField = "FirstInRuleForAccessRulesEnabled";
        public const string FirstInRuleForUnlockSchedulesEnabledField = "FirstInRuleForUnlockSchedulesEnabled";
        public const string FirstInRuleUnlockScheduleOffsetField = "FirstInRuleUnlockScheduleOffset";
        public const string InheritEnforceVisitorEscortRulesField = "InheritEnforceVisitorEscortRules";
        public const string IntrusionAccessPointInField = "IntrusionAccessPointIn";
        public const string IntrusionAccessPointOutField = "IntrusionAccessPointOut";
        public const string IntrusionArmingAccessPointField = "IntrusionArmingAccessPoint";
        public const string IntrusionDisarmingAccessPointField = "IntrusionDisarmingAccessPoint";
        public const string IsFederatedDirectoryField = "IsFederatedDirectory";
        public const string LinkField = "Link";
        /// <summary>
        /// MaxOccupancyLimitField and MaxOccupancyModeField are two separate names for the
        /// occupancy settings.
        /// </summary>
        public const string MaxOccupancyLimitField = "MaxOccupancyLimit";
        public const string MaxOccupancyModeField = "MaxOccupancyMode";
        public const string PeopleCountEnabledField = "PeopleCountEnabled";
        public const string PeopleCountOwnerField = "PeopleCountOwner";
        public const string ThreatLevelField = "ThreatLevel";
    }
}
