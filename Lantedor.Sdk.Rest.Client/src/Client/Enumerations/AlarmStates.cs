/*
 * Defines the alarm state names as string constants equal to their identifiers, with Values
 * listing them in declaration order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class AlarmStates
    {
        /// <summary>
        /// None is itself a member of Values, at index 0, so Values.Contains("None") returns true.
        /// </summary>
        public const string None= "None";

        public const string Active = "Active";

        public const string Acked = "Acked";

        public const string SourceConditionInvestigating = "SourceConditionInvestigating";

        public const string AcknowledgeRequired = "AcknowledgeRequired";

        public static List<string> Values { get; private set; } = new List<string> { None, Active, Acked, SourceConditionInvestigating, AcknowledgeRequired };
    }
}
