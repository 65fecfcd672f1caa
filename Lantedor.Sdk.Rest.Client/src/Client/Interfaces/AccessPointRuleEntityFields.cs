namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for access point rules. Each string mirrors an IAccessPointRule
    /// property name and must stay identical to it to address the same field.
    /// </summary>
    public class AccessPointRuleEntityFields : EntityFields
    {
        /// <summary>
        /// Field name <see cref="IAccessPointRule.AccessPointRuleType"/>.
        /// </summary>
        public const string AccessPointRuleTypeField = "AccessPointRuleType";

        /// <summary>
        /// Field name <see cref="IAccessPointRule.DefaultRule"/>.
        /// </summary>
        public const string DefaultRuleField = "DefaultRule";

        /// <summary>
        /// Field name <see cref="IAccessPointRule.EndTime"/>.
        /// </summary>
        public const string EndTimeField = "EndTime";

        /// <summary>
        /// Field name <see cref="IAccessPointRule.Positive"/>.
        /// </summary>
        public const string PositiveField = "Positive";

        /// <summary>
        /// Field name <see cref="IAccessPointRule.Schedule"/>.
        /// </summary>
        public const string ScheduleField = "Schedule";

        /// <summary>
        /// Field name <see cref="IAccessPointRule.StartTime"/>.
        /// </summary>
        public const string StartTimeField = "StartTime";



    }
}
