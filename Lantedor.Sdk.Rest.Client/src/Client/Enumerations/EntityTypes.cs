/*
 * Lists entity-type names as string constants whose values equal their own identifiers through
 * nameof, so each constant's text is exactly its name; Cameras, for example, is the string
 * "Cameras". Values gathers these constants into one list for callers that need to enumerate them.
 * GetSubTypes maps some of the names to the Values list of a separate subtype class and returns an
 * empty list for the rest, so callers can treat every name the same way.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class EntityTypes
{
    /// <summary>
    /// The initializer can refer to constants declared further down because const values are fixed
    /// at compile time, so declaration order does not matter here. The private setter means only
    /// this class can replace the list. Entries keep the written order, with None at index 0.
    /// </summary>
    public static List<string> Values { get; private set;} = new List<string>() {
        None,

        AccessPoints,
        AccessRules,
        Alarms,
        Applications,
        Areas,
        Cameras,
        Cardholders,
        CardholderGroups,
        Credentials,
        Devices,
        Doors,
        Elevators,
        Roles,
        OutputBehaviors,
        Partitions,
        SystemConfigurations,
        Schedules,
        Units,
        Users,
        UserGroups,
        Visitors,
        Zones,
        Macros,
        CashRegisters,
        LprUnits,
        Patrollers,
        Permits,
        Hotlists,
        OvertimeRules,
        PermitRules,
        SharedPermitRules,
        UserTasks,
        IntrusionAreas,
        IntrusionUnits,
        Servers,
        Assets,
        VideoUnits,
        Files,
        Monitors,
        ThreatLevels,
        Streams,
        Networks,
        Agents,
        Routes,
        Badges,
        Sequences,
        TilePlugins,
        MlpiRules,
        ScheduledTasks,
        AnalogMonitors,
        AnalogMonitorGroups,
        InterfaceModules,
        TransferGroups,
        CustomEntities,
        Maps,
        Keyboards,
        ArchivedStreams,
        HardwareUnits,

        ParkingZones,
        ParkingRules,
        FusionStreams,
        TileLayouts,

        DoorTemplates,
        InterfaceModuleDeviceDefinitions,


        Contact  ,
        Incident  ,
        Correlation ,
        Shapes ,
        Workstation,
        Endpoint,
        ActionPlan,
        Folder,
        EventFilterConfiguration
    };

    /// <summary>
    /// Because nameof yields the identifier text, renaming a constant also changes its value. That
    /// in turn changes every comparison made against it, including the cases in GetSubTypes.
    /// </summary>
    public const string None = nameof(None);

    public const string AccessPoints = nameof(AccessPoints);
    public const string AccessRules = nameof(AccessRules);
    public const string Alarms = nameof(Alarms);
    public const string Applications = nameof(Applications);
    public const string Areas = nameof(Areas);
    public const string Cameras = nameof(Cameras);
    public const string Cardholders = nameof(Cardholders);
    public const string CardholderGroups = nameof(CardholderGroups);
    public const string Credentials = nameof(Credentials);
    public const string Devices = nameof(Devices);
    public const string Doors = nameof(Doors);
    public const string Elevators = nameof(Elevators);
    public const string Roles = nameof(Roles);
    public const string OutputBehaviors = nameof(OutputBehaviors);
    public const string Partitions = nameof(Partitions);
    public const string SystemConfigurations = nameof(SystemConfigurations);
    public const string Schedules = nameof(Schedules);
    public const string Units = nameof(Units);
    public const string Users = nameof(Users);
    public const string UserGroups = nameof(UserGroups);
    public const string Visitors = nameof(Visitors);
    public const string Zones = nameof(Zones);
    public const string Macros = nameof(Macros);
    public const string CashRegisters = nameof(CashRegisters);
    public const string LprUnits = nameof(LprUnits);
    public const string Patrollers = nameof(Patrollers);
    public const string Permits = nameof(Permits);
    public const string Hotlists = nameof(Hotlists);
    public const string OvertimeRules = nameof(OvertimeRules);
    public const string PermitRules = nameof(PermitRules);
    public const string SharedPermitRules = nameof(SharedPermitRules);
    public const string UserTasks = nameof(UserTasks);
    public const string IntrusionAreas = nameof(IntrusionAreas);
    public const string IntrusionUnits = nameof(IntrusionUnits);
    public const string Servers = nameof(Servers);
    public const string Assets = nameof(Assets);
    public const string VideoUnits = nameof(VideoUnits);
    public const string Files = nameof(Files);
    public const string Monitors = nameof(Monitors);
    public const string ThreatLevels = nameof(ThreatLevels);
    public const string Streams = nameof(Streams);
    public const string Networks = nameof(Networks);
    public const string Agents = nameof(Agents);
    public const string Routes = nameof(Routes);
    public const string Badges = nameof(Badges);
    public const string Sequences = nameof(Sequences);
    public const string TilePlugins = nameof(TilePlugins);
    public const string MlpiRules = nameof(MlpiRules);
    public const string ScheduledTasks = nameof(ScheduledTasks);
    public const string AnalogMonitors = nameof(AnalogMonitors);
    public const string AnalogMonitorGroups = nameof(AnalogMonitorGroups);
    public const string InterfaceModules = nameof(InterfaceModules);
    public const string TransferGroups = nameof(TransferGroups);
    public const string CustomEntities = nameof(CustomEntities);
    public const string Maps = nameof(Maps);
    public const string Keyboards = nameof(Keyboards);
    public const string ArchivedStreams = nameof(ArchivedStreams);
    public const string HardwareUnits = nameof(HardwareUnits);
    public const string ParkingZones = nameof(ParkingZones);
    public const string ParkingRules = nameof(ParkingRules);
    public const string FusionStreams = nameof(FusionStreams);
    public const string TileLayouts = nameof(TileLayouts);
    
    public const string DoorTemplates = nameof(DoorTemplates);
    public const string InterfaceModuleDeviceDefinitions = nameof(InterfaceModuleDeviceDefinitions);

    /// <summary>
    /// Contact, Incident and Correlation are singular, unlike most names above. Since each value is
    /// its own identifier, callers must use the exact singular text. Correlation here is a name
    /// string and is separate from the Guid of the same name in EntityTypeId.
    /// </summary>
    public const string Contact = nameof(Contact);
    public const string Incident = nameof(Incident);
    public const string Correlation = nameof(Correlation);

    public const string Shapes = nameof(Shapes);
    public const string Workstation = nameof(Workstation);
    public const string Endpoint = nameof(Endpoint);
    public const string ActionPlan = nameof(ActionPlan);
    public const string Folder = nameof(Folder);
    public const string EventFilterConfiguration = nameof(EventFilterConfiguration);

    /// <summary>
    /// Returns the subtype list for one entity-type name, chosen by an exact, case-sensitive string
    /// match against the constants. Only eleven names have subtypes. For example, "Cameras" returns
    /// CameraTypes.Values, while "cameras", "Doors" or null fall through to the empty list.
    /// </summary>
    public static List<string> GetSubTypes(string entityType)
    {
        // Not every case uses a class named after its entity: AccessRules maps to
        // AccessPointRuleType and InterfaceModules maps to AccessControlInterfaceType.
        switch (entityType)
        {
            case AccessPoints:
                return AccessPointType.Values;
            case AccessRules:
                return AccessPointRuleType.Values;
            case Applications:
                return ApplicationType.Values;
            case Cameras:
                return CameraTypes.Values;
            case Devices:
                return DeviceType.Values;
            case Schedules:
                return ScheduleType.Values;
            case Zones:
                return ZoneType.Values;
            case LprUnits:
                return LprUnitType.Values;
            case Servers:
                return ServerType.Values;
            case Streams:
                return StreamType.Values;
            case InterfaceModules:
                return AccessControlInterfaceType.Values;
        }

        // A new empty list is created on each call for an unmatched name, so adding to it never
        // affects later calls or the subtype classes.
        return new List<string>();
    }
}
