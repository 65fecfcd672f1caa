/*
 * Converts between server entity-type names such as "Cameras" and their localized display text, in
 * both directions. Convert uses a string switch to pick a resource key and returns the text looked
 * up for it, passing any unlisted name through unchanged. ConvertBack compares the incoming text
 * against the same 65 key lookups, one after another, and returns the first matching name, or
 * "None". The two methods share no state and cache nothing, so every call goes back to
 * ResourcesProvider.GetString. They undo each other only while each name and key pair is present
 * in both methods and the texts for different keys differ.
 */
using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Converters;

/// <summary>
/// This class handles the conversion between the Lantedor SDK (server-side) value defining a type of entity to the resource
/// value that needs to be used on the client side for accessibility features (aka TalkBack, NVDA and VoiceOver)
/// </summary>
public class EntityTypeToStringConverter : ValueConverter<string, string>
{
    /// <summary>
    /// Converts the item type to the user displayable type
    /// </summary>
    public override string Convert(string value)
    {
        // The switch compares strings ordinally and case-sensitively, so "cameras" or " Cameras"
        // reaches the default branch. Calling ToString on a null value throws
        // NullReferenceException before any case is tried. For a non-null string, ToString returns
        // the same text, so each case label is matched against the raw input.
        switch (value.ToString())
        {
            // Each case returns the text for one resource key. ConvertBack repeats the same name
            // and key pairs, so adding or renaming a case here needs the matching check there, or
            // the round trip back to the name stops working.
            case "AccessPoints":
                // The result is whatever GetString yields for the key at call time. Apart from the
                // MCIncident case, this method adds nothing to that text.
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINT");
            case "AccessRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTRULE");
            // Not every key follows the STE_ENTITY_TYPE_NAME_ pattern. This one, Maps and Shapes
            // use other key shapes, and ConvertBack must quote them character for character to
            // find them again.
            case "ActionPlan":
                return ResourcesProvider.GetString("STE_LABEL_ENTITY_TYPE_NAME_AUTOMATION");
            case "Agents":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AGENT");
            case "Alarms":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ALARM");
            case "AnalogMonitorGroups":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITORGROUP");
            case "AnalogMonitors":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ANALOGMONITOR");
            case "Applications":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_APPLICATION");
            // Areas sits in alphabetical order here, but ConvertBack checks its key near the end.
            // Order has no effect in a switch; it matters only in ConvertBack, where the first
            // equal text wins.
            case "Areas":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_AREA");
            case "Assets":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ASSET");
            case "Badges":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_BADGE");
            case "Cameras":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CAMERA");
            case "CardholderGroups":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSONGROUP");
            case "Cardholders":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSON");
            case "CashRegisters":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CASHREGISTER");
            case "Credentials":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CREDENTIAL");
            case "CustomEntities":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CUSTOMENTITY");
            case "Devices":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_DEVICE");
            case "Doors":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_DOOR");
            case "Elevators":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ELEVATOR");
            case "Files":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FILE");
            case "FusionStreams":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FUSIONSTREAM");
            case "Hotlists":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE");
            case "InterfaceModules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTERFACE_MODULE");
            case "IntrusionAreas":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_AREA");
            case "IntrusionUnits":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_UNIT");
            case "Keyboards":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_KEYBOARD");
            case "LprUnits":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_UNIT");
            case "Macros":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MACRO");
            // Maps and TilePlugins resolve through different keys. ConvertBack can tell them apart
            // only if the two keys give different texts; otherwise it returns "Maps" for both,
            // because it checks STR_MAPS first.
            case "Maps":
                return ResourcesProvider.GetString("STR_MAPS");
            case "MlpiRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_MLPI_RULE");
            case "Monitors":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITOR");
            case "Networks":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_NETWORK");
            case "OutputBehaviors":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_OUTPUTBEHAVIOR");
            case "OvertimeRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE");
            case "ParkingRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_RULE");
            case "ParkingZones":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_ZONE");
            case "Partitions":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARTITION");
            case "Patrollers":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AUTOPATROLLER");
            case "PermitRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE");
            case "Permits":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT");
            case "Roles":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROLE");
            case "Routes":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROUTE");
            case "ScheduledTasks":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TASKSCHEDULER");
            case "Schedules":
                // Several names share no word with their key, as this pair does. The pairing
                // repeated in ConvertBack is the only thing linking this key back to "Schedules".
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_COVERAGE");
            case "Sequences":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SEQUENCE");
            case "Servers":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SERVER");
            case "SharedPermitRules":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE");
            case "Streams":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_STREAM");
            case "SystemConfigurations":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SYSTEMCONFIG");
            case "ThreatLevels":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_THREATLEVEL");
            case "TileLayouts":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TILELAYOUT");
            case "TilePlugins":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MAP");
            case "TransferGroups":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TRANSFER_GROUP");
            case "Units":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_UNIT");
            case "UserGroups":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USERGROUP");
            case "UserTasks":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_REPORTTEMPLATE");
            case "Users":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USER");
            case "VideoUnits":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_VIDEOUNIT");
            case "Visitors":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_GUEST");
            case "Zones":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ZONE");
            // These last cases sit outside the alphabetical run above. Placement in a switch does
            // not change matching, so new cases may go anywhere.
            case "Correlation":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CORRELATION");
            case "Incident":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INCIDENT");
            case "Shapes":
                return ResourcesProvider.GetString("STE_ENTITY_TYPE_SHAPE");
            // For example, if the incident key yields "Incident", this case returns "Incident
            // (Mission Control)". The suffix is a fixed literal rather than a resource lookup, so
            // it is identical under every resource set.
            case "MCIncident":
                return $"{ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INCIDENT")} (Mission Control)";
            // Unlisted names come back unchanged, so "Foo" gives "Foo". ConvertBack maps unknown
            // text to "None", so converting an unlisted name and then converting back does not
            // return the original name.
            default:
                return value;
        }
    }

    /// <summary>
    /// Converts the string to the original entity name
    /// </summary>
    /// <param name="entityName">the resource sentence before conversion.</param>
    /// <returns>
    /// Returns the entity name.
    /// </returns>
    public override string ConvertBack(string entityName)
    {
        // Each check calls GetString again and compares with ordinal, case-sensitive ==, so an
        // unmatched string costs all 65 lookups before reaching "None". The == operator accepts a
        // null entityName without throwing. A null then falls through to "None" unless some lookup
        // itself returns null.
        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINT"))
        {
            // Every name returned here is one of Convert's case labels, so it can be fed straight
            // back into Convert. "None" is not a label, so Convert passes it through unchanged.
            return "AccessPoints";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTRULE"))
        {
            return "AccessRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_LABEL_ENTITY_TYPE_NAME_AUTOMATION"))
        {
            return "ActionPlan";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AGENT"))
        {
            return "Agents";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ALARM"))
        {
            return "Alarms";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITORGROUP"))
        {
            return "AnalogMonitorGroups";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ANALOGMONITOR"))
        {
            return "AnalogMonitors";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_APPLICATION"))
        {
            return "Applications";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ASSET"))
        {
            return "Assets";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_BADGE"))
        {
            return "Badges";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CAMERA"))
        {
            return "Cameras";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSONGROUP"))
        {
            return "CardholderGroups";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERSON"))
        {
            return "Cardholders";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CASHREGISTER"))
        {
            return "CashRegisters";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CREDENTIAL"))
        {
            return "Credentials";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CUSTOMENTITY"))
        {
            return "CustomEntities";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_DEVICE"))
        {
            return "Devices";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_DOOR"))
        {
            return "Doors";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ELEVATOR"))
        {
            return "Elevators";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FILE"))
        {
            return "Files";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_FUSIONSTREAM"))
        {
            return "FusionStreams";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE"))
        {
            return "Hotlists";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTERFACE_MODULE"))
        {
            return "InterfaceModules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_AREA"))
        {
            return "IntrusionAreas";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_UNIT"))
        {
            return "IntrusionUnits";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_KEYBOARD"))
        {
            return "Keyboards";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_UNIT"))
        {
            return "LprUnits";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MACRO"))
        {
            return "Macros";
        }

        if (entityName == ResourcesProvider.GetString("STR_MAPS"))
        {
            return "Maps";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_MLPI_RULE"))
        {
            return "MlpiRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MONITOR"))
        {
            return "Monitors";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_NETWORK"))
        {
            return "Networks";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_OUTPUTBEHAVIOR"))
        {
            return "OutputBehaviors";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE"))
        {
            return "OvertimeRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_RULE"))
        {
            return "ParkingRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARKING_ZONE"))
        {
            return "ParkingZones";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PARTITION"))
        {
            return "Partitions";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_AUTOPATROLLER"))
        {
            return "Patrollers";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE"))
        {
            return "PermitRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT"))
        {
            return "Permits";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROLE"))
        {
            return "Roles";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ROUTE"))
        {
            return "Routes";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TASKSCHEDULER"))
        {
            return "ScheduledTasks";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_COVERAGE"))
        {
            return "Schedules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SEQUENCE"))
        {
            return "Sequences";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SERVER"))
        {
            return "Servers";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE"))
        {
            return "SharedPermitRules";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_STREAM"))
        {
            return "Streams";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_SYSTEMCONFIG"))
        {
            return "SystemConfigurations";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_THREATLEVEL"))
        {
            return "ThreatLevels";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TILELAYOUT"))
        {
            return "TileLayouts";
        }

        // This check is reached only when the text did not already equal the STR_MAPS text checked
        // earlier. If both keys resolve to the same text, this branch never returns.
        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_MAP"))
        {
            return "TilePlugins";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_TRANSFER_GROUP"))
        {
            return "TransferGroups";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_UNIT"))
        {
            return "Units";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USERGROUP"))
        {
            return "UserGroups";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_REPORTTEMPLATE"))
        {
            return "UserTasks";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USER"))
        {
            return "Users";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_VIDEOUNIT"))
        {
            return "VideoUnits";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_GUEST"))
        {
            return "Visitors";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ZONE"))
        {
            return "Zones";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_CORRELATION"))
        {
            return "Correlation";
        }

        // This equality never catches the Mission Control text, because that text always carries
        // the extra suffix after the incident text. Swapping the order of these two checks
        // therefore changes neither result.
        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INCIDENT"))
        {
            return "Incident";
        }

        // Areas is checked here rather than in alphabetical position. Because the first equal text
        // wins, moving any check earlier or later changes results only when two keys produce
        // identical text.
        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_AREA"))
        {
            return "Areas";
        }

        if (entityName == ResourcesProvider.GetString("STE_ENTITY_TYPE_SHAPE"))
        {
            return "Shapes";
        }

        // The text is rebuilt exactly as Convert builds it, including the single space and the
        // parentheses. Any change to the suffix in one method must be made in the other, or
        // Mission Control incidents come back as "None".
        if (entityName == $"{ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_INCIDENT")} (Mission Control)")
        {
            return "MCIncident";
        }

        // Text that matches no key ends here, including text for an unlisted name that Convert
        // passed through unchanged. Callers get the literal "None", never null or their own input
        // back.
        return "None";
    }
}
