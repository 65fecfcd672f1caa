/*
 * Converts entity-type names into CLR types through SecurityCenterClient.KnownEntityTypes and into
 * localized display text through ResourcesProvider. EntityTypesToType resolves each name of a set
 * with EntityTypeToType and keeps only the hits, so the result can be smaller than the input.
 * GetFriendlyName is a string extension that picks one resource key per plural name and hands back
 * any unlisted name as it is. The two paths share no state, so they can be called in any order.
 */
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Helpers
{
    /// <summary>
    /// Stateless; every member is static.
    /// </summary>
    public static class EntityTypesHelper
    {
        /// <summary>
        /// An empty input gives an empty set, and names with no known type are dropped, so the
        /// output can hold fewer entries than the input.
        /// </summary>
        public static ISet<Type> EntityTypesToType(ISet<string> entityTypes)
        {
            // Because this is a HashSet, two names that resolve to the same Type leave a single
            // entry; Add just returns false for the second.
            ISet<Type> types = new HashSet<Type>();
            foreach(string entityType in entityTypes)
            {
                Type? type = EntityTypeToType(entityType);
                // Null means the name is not a key of KnownEntityTypes; skipping it keeps nulls
                // out of the result.
                if (type != null)
                {
                    types.Add(type);
                }
            }
            // Never null, and a new set is built on each call, separate from the input.
            return types;
        }

        /// <summary>
        /// Single lookup in KnownEntityTypes; a miss yields null instead of throwing, which
        /// EntityTypesToType relies on to filter.
        /// </summary>
        public static Type? EntityTypeToType(string entityType)
        {
            if(SecurityCenterClient.KnownEntityTypes.TryGetValue(entityType, out var type))
                return type;
            else return null;
        }

        /// <summary>
        /// Matching uses the C# string switch, so it is exact and case-sensitive: "cameras" falls
        /// to default and comes back as "cameras". A null argument matches no case and is returned
        /// as null.
        /// </summary>
        public static string GetFriendlyName(this string entityType)
        {
            switch(entityType)
            {
                // Every branch passes false as the second GetString argument and differs only in
                // the key, so supporting another name takes one more case with its key.
                case "AccessPoints":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINT", false);
                case "AccessRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTRULE", false);
                case "Agents":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AGENT", false);
                case "Alarms":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ALARM", false);
                case "AnalogMonitorGroups":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITORGROUP", false);
                case "AnalogMonitors":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ANALOGMONITOR", false);
                case "Applications":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_APPLICATION", false);
                case "Assets":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ASSET", false);
                case "Badges":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_BADGE", false);
                case "Cameras":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CAMERA", false);
                // Key names do not always echo the entity name: cardholder groups read a
                // PERSONGROUP key, cardholders a PERSON key, and visitors further down a GUEST
                // key.
                case "CardholderGroups":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSONGROUP", false);
                case "Cardholders":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSON", false);
                case "CashRegisters":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CASHREGISTER", false);
                case "Credentials":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CREDENTIAL", false);
                case "CustomEntities":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CUSTOMENTITY", false);
                case "Devices":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_DEVICE", false);
                // Doors, Elevators and Zones all use ACCESSPOINTGROUP keys that differ only in
                // their suffix.
                case "Doors":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_DOOR", false);
                case "Elevators":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ELEVATOR", false);
                case "Files":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FILE", false);
                case "FusionStreams":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FUSIONSTREAM", false);
                case "Hotlists":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE", false);
                case "InterfaceModules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTERFACE_MODULE", false);
                case "IntrusionAreas":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_AREA", false);
                case "IntrusionUnits":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_UNIT", false);
                case "Keyboards":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_KEYBOARD", false);
                case "LprUnits":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_UNIT", false);
                case "Macros":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MACRO", false);
                // The one entry that reads an STR_ key instead of an STE_ENTITY_TYPE_NAME_ key.
                case "Maps":
                    return ResourcesProvider.GetString("STR_MAPS", false);
                case "MlpiRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_MLPI_RULE", false);
                case "Monitors":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITOR", false);
                case "Networks":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_NETWORK", false);
                case "OutputBehaviors":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_OUTPUTBEHAVIOR", false);
                case "OvertimeRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE", false);
                case "ParkingRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_RULE", false);
                case "ParkingZones":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_ZONE", false);
                case "Partitions":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARTITION", false);
                case "Patrollers":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AUTOPATROLLER", false);
                case "PermitRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE", false);
                case "Permits":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT", false);
                case "Roles":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROLE", false);
                case "Routes":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROUTE", false);
                case "ScheduledTasks":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TASKSCHEDULER", false);
                // Schedules read the COVERAGE key, while ScheduledTasks above read the
                // TASKSCHEDULER key.
                case "Schedules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_COVERAGE", false);
                case "Sequences":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SEQUENCE", false);
                case "Servers":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SERVER", false);
                case "SharedPermitRules":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE", false);
                case "Streams":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_STREAM", false);
                case "SystemConfigurations":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SYSTEMCONFIG", false);
                case "ThreatLevels":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_THREATLEVEL", false);
                case "TileLayouts":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TILELAYOUT", false);
                // TilePlugins use the entity MAP key, while "Maps" above uses STR_MAPS, so the two
                // names can show different text.
                case "TilePlugins":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MAP", false);
                case "TransferGroups":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TRANSFER_GROUP", false);
                case "Units":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_UNIT", false);
                case "UserGroups":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USERGROUP", false);
                case "UserTasks":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_REPORTTEMPLATE", false);
                case "Users":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USER", false);
                case "VideoUnits":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_VIDEOUNIT", false);
                case "Visitors":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_GUEST", false);
                case "Zones":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ZONE", false);
                // The only case that adds text after the resource string: a fixed, untranslated "
                // (Mission Control)" suffix, so a resource value of "Incident" yields "Incident
                // (Mission Control)". Unlike the other labels, this name is singular.
                case "MCIncident":
                    return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INCIDENT", false) + " (Mission Control)";
                // Any name not listed, such as "Areas" from the mission control filter set, is
                // returned unchanged, so this branch never yields empty text for a non-empty name.
                default:
                    return entityType;
            }
        }

    }
}
