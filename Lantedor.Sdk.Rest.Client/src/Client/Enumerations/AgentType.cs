/*
 * Lists the agent type names as string constants, each equal to its identifier, and collects them
 * in Values in declaration order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class AgentType
    {
        /// <summary>
        /// A const value is copied into each calling assembly at build time, so editing a string
        /// here reaches callers only after they are rebuilt.
        /// </summary>
        public const string Unknown = "Unknown";

        public const string Archiver = "Archiver";

        public const string FirmwareUpgrade = "FirmwareUpgrade";

        public const string UnitDiscovery = "UnitDiscovery";

        public const string PasswordManager = "PasswordManager";

        public const string UnitEnrollment = "UnitEnrollment";

        public const string PrivacyProtector = "PrivacyProtector";

        public const string Communications = "Communications";

        public const string CloudPlayback = "CloudPlayback";

        public static List<string> Values { get; private set; } = new List<string> { Unknown, Archiver, FirmwareUpgrade, UnitDiscovery, PasswordManager, UnitEnrollment, PrivacyProtector, Communications, CloudPlayback };
    }
}
