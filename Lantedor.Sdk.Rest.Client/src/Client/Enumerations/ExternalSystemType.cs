/*
 * Names forty external system types as string constants, each equal to its own name, and lists
 * them all in Values in declaration order so callers can enumerate or validate them.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Not static, so it can be instantiated, but an instance carries no state; every member is reached
/// through the type.
/// </summary>
public class ExternalSystemType
{
    /// <summary>
    /// None is an ordinary value with the text "None", not null or an empty string, so code
    /// comparing against it needs that exact text.
    /// </summary>
    public const string None = "None";
    public const string Omnicast = "Omnicast";
    public const string ActiveDirectory = "ActiveDirectory";
    public const string Test = "Test";
    public const string Federation = "Federation";
    public const string SimulationRole = "SimulationRole";
    public const string LicensePlateManager = "LicensePlateManager";
    public const string IntrusionDetection = "IntrusionDetection";
    public const string Archiver = "Archiver";
    public const string StreamManagement = "StreamManagement";
    public const string MediaProxy = "MediaProxy";
    public const string WebSdk = "WebSdk";
    public const string AccessManager = "AccessManager";
    public const string SharingManager = "SharingManager";
    public const string PointOfSale = "PointOfSale";
    public const string ZoneManagement = "ZoneManagement";
    public const string TaskAutomation = "TaskAutomation";
    public const string Audit = "Audit";
    public const string Plugin = "Plugin";
    public const string HealthMonitoring = "HealthMonitoring";
    public const string AuxiliaryArchiver = "AuxiliaryArchiver";
    public const string DirectoryFailover = "DirectoryFailover";
    public const string PortalCoordinator = "PortalCoordinator";
    public const string MediaGateway = "MediaGateway";
    public const string Adfs = "Adfs";
    public const string MapManagerRole = "MapManagerRole";
    public const string IncidentManager = "IncidentManager";
    /// <summary>
    /// Shares its name with ExtensionIds.Generic, but this one is a string and that one a Guid, so
    /// the two never compare equal.
    /// </summary>
    public const string Generic = "Generic";
    public const string WebApplication = "WebApplication";
    public const string UnitAssistant = "UnitAssistant";
    public const string ReverseTunnelServer = "ReverseTunnelServer";
    public const string BwcManager = "BwcManager";
    public const string PrivacyProtector = "PrivacyProtector";
    public const string RestRole = "RestRole";
    public const string MobileRole = "MobileRole";
    public const string CorrelationRole = "CorrelationRole";
    public const string IngestionRole = "IngestionRole";
    public const string MobileCredentialManagerRole = "MobileCredentialManagerRole";
    public const string CloudArchiveRole = "CloudArchiveRole";
    public const string AutomationManager = "AutomationManager";

    /// <summary>
    /// Since the members are const, this initializer sees every string wherever it sits in the
    /// class, unlike the Guid fields of ExtensionIds. The getter returns one shared list that the
    /// private setter only keeps from being replaced, so Add or Remove through it is seen by all
    /// readers. Contains is ordinal and case-sensitive, so "audit" misses Audit.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
        None, 
        Omnicast, 
        ActiveDirectory, 
        Test, 
        Federation, 
        SimulationRole, 
        LicensePlateManager, 
        IntrusionDetection, 
        Archiver, 
        StreamManagement, 
        MediaProxy, 
        WebSdk, 
        AccessManager, 
        SharingManager, 
        PointOfSale, 
        ZoneManagement, 
        TaskAutomation, 
        Audit, 
        Plugin, 
        HealthMonitoring, 
        AuxiliaryArchiver, 
        DirectoryFailover, 
        PortalCoordinator, 
        MediaGateway, 
        Adfs, 
        MapManagerRole, 
        IncidentManager, 
        Generic, 
        WebApplication, 
        UnitAssistant, 
        ReverseTunnelServer, 
        BwcManager, 
        PrivacyProtector, 
        RestRole, 
        MobileRole, 
        CorrelationRole, 
        IngestionRole, 
        MobileCredentialManagerRole, 
        CloudArchiveRole, 
        AutomationManager 
    };
}
