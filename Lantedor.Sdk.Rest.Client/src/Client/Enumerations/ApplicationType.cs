using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for application types. Each value equals its name, so the casing of UnKnown
    /// must be matched exactly when comparing.
    /// </summary>
    public class ApplicationType
    {
        /// <summary>
        /// The Datastore service
        /// </summary>
        public const string Datastore = "Datastore";

        /// <summary>
        /// The Security Desk License Activation tool
        /// </summary>
        public const string Test = "Test";

        /// <summary>
        /// The Media Route configuration tool
        /// </summary>
        public const string ConfigTool = "ConfigTool";

        /// <summary>
        /// The Directory service
        /// </summary>
        public const string Controller = "Controller";

        /// <summary>
        /// The Security Desk client application
        /// </summary>
        public const string SecurityDesk = "SecurityDesk";

        /// <summary>
        /// The Config Tool client application
        /// </summary>
        public const string AdminTool = "AdminTool";

        /// <summary>
        /// The Watchdog application
        /// </summary>
        public const string WDTray = "WDTray";

        /// <summary>
        /// The Watchdog service
        /// </summary>
        public const string WDService = "WDService";

        /// <summary>
        /// The SDK component the VideoSdk.AppType property
        /// </summary>
        public const string SDK = "SDK";

        /// <summary>
        /// The Macro Manager Access Datastore local service
        /// </summary>
        public const string AccessDatastoreMacroManager = "AccessDatastoreMacroManager";

        /// <summary>
        /// The DirectoryPlugin ECXV3 Plugin
        /// </summary>
        public const string DirectoryPlugin = "DirectoryPlugin";

        /// <summary>
        /// The Unit Simulator agent
        /// </summary>
        public const string UnitSimulator = "UnitSimulator";

        /// <summary>
        /// The Role module service
        /// </summary>
        public const string RoleController = "RoleController";

        /// <summary>
        /// The Integration Service
        /// </summary>
        public const string IntegrationService = "IntegrationService";

        /// <summary>
        ///  The Web Client (framework used to access the WCF process, but no longer the framework used for the user interface)
        /// </summary>
        public const string WebClient = "WebClient";

        /// <summary>
        /// The Federation service
        /// </summary>
        public const string Federation = "Federation";

        /// <summary>
        /// The Roaming Federation service
        /// </summary>
        public const string RoamingFederation = "RoamingFederation";

        /// <summary>
        /// The Security Desk Simulator agent
        /// </summary>
        public const string SecurityDeskSimulator = "SecurityDeskSimulator";

        /// <summary>
        /// The Unit Emulator agent
        /// </summary>
        public const string UnitEmulator = "UnitEmulator";

        /// <summary>
        /// The Patroller service
        /// </summary>
        public const string Patroller = "Patroller";

        /// <summary>
        /// The Server Admin Tool
        /// </summary>
        public const string ServerManager = "ServerManager";

        /// <summary>
        /// The generic Role Module (= Role module service)
        /// </summary>
        public const string RoleModule = "RoleModule";

        /// <summary>
        /// The Migration Tool
        /// </summary>
        public const string MigrationTool = "MigrationTool";

        /// <summary>
        /// The Mobile Server MainProcess
        /// </summary>
        public const string MobileServer = "MobileServer";

        /// <summary>
        /// The Mobile Server in slave mode
        /// </summary>
        public const string MobileServerSlave = "MobileServerSlave";

        /// <summary>
        /// The Import Tool
        /// </summary>
        public const string ImportTool = "ImportTool";

        /// <summary>
        /// The Patroller Config Tool
        /// </summary>
        public const string PatrollerConfigTool = "PatrollerConfigTool";

        /// <summary>
        /// The Mobile Client
        /// </summary>
        public const string MobileClient = "MobileClient";

        /// <summary>
        /// The Authentication Service
        /// </summary>
        public const string AuthenticationService = "AuthenticationService";

        /// <summary>
        /// The generic Role Agent (= Role agent service)
        /// </summary>
        public const string RoleAgent = "RoleAgent";

        /// <summary>
        /// Lantedor Cloud Services Remote Connector
        /// </summary>
        public const string GcsRemote = "GcsRemote";

        /// <summary>
        /// Directory Local Cache
        /// </summary>
        public const string DirectoryCache = "DirectoryCache";

        /// <summary>
        /// Saas Operation Client
        /// </summary>
        public const string SaasOperation = "SaasOperation";

        /// <summary>
        /// Saas Configuration Client
        /// </summary>
        public const string SaasConfiguration = "SaasConfiguration";

        /// <summary>
        /// The UnKnown
        /// </summary>
        public const string UnKnown = "UnKnown";

        /// <summary>
        /// Holds all 35 application types in declaration order, with UnKnown last. A received
        /// "Unknown" with a lower-case k is not in this list, because List.Contains on strings is
        /// case-sensitive. Some summaries above describe a different tool than the constant name
        /// suggests, for example Test and ConfigTool. Go by the string value, not the summary, when
        /// matching. The list is shared and can be changed, so adding to it at runtime affects
        /// every caller.
        /// </summary>
        public static  List<string> Values { get; private set; }= new List<string> { Datastore, Test, ConfigTool, Controller, SecurityDesk, AdminTool, WDTray, WDService, SDK, AccessDatastoreMacroManager, DirectoryPlugin, UnitSimulator, RoleController, IntegrationService, WebClient, Federation, RoamingFederation, SecurityDeskSimulator, UnitEmulator, Patroller, ServerManager, RoleModule, MigrationTool, MobileServer, MobileServerSlave, ImportTool, PatrollerConfigTool, MobileClient, AuthenticationService, RoleAgent, GcsRemote, DirectoryCache, SaasOperation, SaasConfiguration, UnKnown };
    }
}
