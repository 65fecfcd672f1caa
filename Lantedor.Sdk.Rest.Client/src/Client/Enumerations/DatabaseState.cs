/*
 * Defines the database state names as string constants whose text equals each identifier,
 * collected in Values in declaration order starting with None.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class DatabaseState
    {
        public const string None = "None";

        public const string Startup = "Startup";

        public const string Disconnected = "Disconnected";

        public const string Connected = "Connected";

        public const string BackingUp = "BackingUp";

        public const string WaitingForUpgrade = "WaitingForUpgrade";

        public const string Upgrading = "Upgrading";

        public const string Creating = "Creating";

        public const string Dropping = "Dropping";

        public const string Restoring = "Restoring";

        /// <summary>
        /// Error sits at index 10 of Values and has the same text as ActiveDirectoryState.Error.
        /// </summary>
        public const string Error = "Error";

        public const string ResolvingConflicts = "ResolvingConflicts";

        public const string Cleanup = "Cleanup";

        /// <summary>
        /// The constants can serve as switch case labels, but Values cannot. Use Values for
        /// membership checks: Values.Contains("Connected"), for example, is true.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, Startup, Disconnected, Connected, BackingUp, WaitingForUpgrade, Upgrading, Creating, Dropping, Restoring, Error, ResolvingConflicts, Cleanup };
    }
}
