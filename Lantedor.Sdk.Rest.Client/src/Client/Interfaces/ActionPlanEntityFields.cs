namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for action plans, on top of those in EntityFields. Several of
    /// them come in pairs of a value and its switch: NotBefore with IsNotBeforeSet, NotAfter with
    /// IsNotAfterSet, and ReactivationThreshold with IsReactivationThresholdEnabled and
    /// ReactivationThresholdType. The definition and trigger fields each have a matching version
    /// field. Every string must match its IActionPlan property name, since it is used as the field
    /// key.
    /// </summary>
    public class ActionPlanEntityFields : EntityFields
    {
        /// <summary>
        /// Field name <see cref="IActionPlan.ActionPlanDefinition"/>.
        /// </summary>
        public const string ActionPlanDefinitionField = "ActionPlanDefinition";

        /// <summary>
        /// Field name <see cref="IActionPlan.ActionPlanDefinitionVersion"/>.
        /// </summary>
        public const string ActionPlanDefinitionVersionField = "ActionPlanDefinitionVersion";

        /// <summary>
        /// Field name <see cref="IActionPlan.AreActivityLogsEnabled"/>.
        /// </summary>
        public const string AreActivityLogsEnabledField = "AreActivityLogsEnabled";

        /// <summary>
        /// Field name <see cref="IActionPlan.IsEnabled"/>.
        /// </summary>
        public const string IsEnabledField = "IsEnabled";

        /// <summary>
        /// Field name <see cref="IActionPlan.IsNotAfterSet"/>.
        /// </summary>
        public const string IsNotAfterSetField = "IsNotAfterSet";

        /// <summary>
        /// Field name <see cref="IActionPlan.IsNotBeforeSet"/>.
        /// </summary>
        public const string IsNotBeforeSetField = "IsNotBeforeSet";

        /// <summary>
        /// Field name <see cref="IActionPlan.IsReactivationThresholdEnabled"/>.
        /// </summary>
        public const string IsReactivationThresholdEnabledField = "IsReactivationThresholdEnabled";

        /// <summary>
        /// Field name <see cref="IActionPlan.NotAfter"/>.
        /// </summary>
        public const string NotAfterField = "NotAfter";

        /// <summary>
        /// Field name <see cref="IActionPlan.NotBefore"/>.
        /// </summary>
        public const string NotBeforeField = "NotBefore";

        /// <summary>
        /// Field name <see cref="IActionPlan.ReactivationThreshold"/>.
        /// </summary>
        public const string ReactivationThresholdField = "ReactivationThreshold";

        /// <summary>
        /// Field name <see cref="IActionPlan.ReactivationThresholdType"/>.
        /// </summary>
        public const string ReactivationThresholdTypeField = "ReactivationThresholdType";

        /// <summary>
        /// Field name <see cref="IActionPlan.RunAsUserId"/>.
        /// </summary>
        public const string RunAsUserIdField = "RunAsUserId";

        /// <summary>
        /// Field name <see cref="IActionPlan.TemplateId"/>.
        /// </summary>
        public const string TemplateIdField = "TemplateId";

        /// <summary>
        /// Field name <see cref="IActionPlan.TriggerDefinition"/>.
        /// </summary>
        public const string TriggerDefinitionField = "TriggerDefinition";

        /// <summary>
        /// Field name <see cref="IActionPlan.TriggerDefinitionVersion"/>.
        /// </summary>
        public const string TriggerDefinitionVersionField = "TriggerDefinitionVersion";

        /// <summary>
        /// Field name <see cref="IActionPlan.TriggerType"/>.
        /// </summary>
        public const string TriggerTypeField = "TriggerType";

        /// <summary>
        /// Field name <see cref="IActionPlan.XmlInfo"/>.
        /// </summary>
        public const string XmlInfoField = "XmlInfo";



    }
}
