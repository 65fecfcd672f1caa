/*
 * Defines the database failover mode strings Off, BackupAndRestore, Mirroring and SqlAlwaysOn,
 * each equal to its identifier, and Values in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class DatabaseFailoverMode
    {
        public const string Off = "Off";

        public const string BackupAndRestore = "BackupAndRestore";

        public const string Mirroring = "Mirroring";

        public const string SqlAlwaysOn = "SqlAlwaysOn";

        public static List<string> Values { get; private set; } = new List<string> { Off, BackupAndRestore, Mirroring, SqlAlwaysOn };
    }
}
