/*
 * Defines the email filter level strings None, Error, Warning and Info, each equal to its
 * identifier, and Values in that order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class EmailFilterLevels
    {
        public const string None = "None";

        public const string Error = "Error";

        public const string Warning = "Warning";

        public const string Info = "Info";

        public static List<string> Values { get; private set; } = new List<string> { None, Error, Warning, Info };
    }
}
