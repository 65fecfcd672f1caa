/*
 * Defines the day selection strings, single days from Monday to Sunday plus Never, Weekdays,
 * Weekend and Always, each equal to its identifier, and Values in declaration order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class DaysType
    {
        public const string Never = "Never";

        public const string Monday = "Monday";

        public const string Tuesday = "Tuesday";

        public const string Wednesday = "Wednesday";

        public const string Thusday = "Thusday";

        public const string Friday = "Friday";

        public const string Saturday = "Saturday";

        /// <summary>
        /// Sunday is at index 7 of Values, after Never at 0 and the six single days before it.
        /// </summary>
        public const string Sunday = "Sunday";

        public const string Weekdays = "Weekdays";

        public const string Weekend = "Weekend";

        public const string Always = "Always";

        public static List<string> Values { get; private set; } = new List<string> { Never, Monday, Tuesday, Wednesday, Thusday, Friday, Saturday, Sunday, Weekdays, Weekend, Always };
    }
}
