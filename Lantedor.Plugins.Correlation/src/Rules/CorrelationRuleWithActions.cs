/*
 * Wraps a CorrelationRule with a description, an optional expiration date, a list of action
 * settings and a reactivation threshold, all serialized as one data contract. Clone copies the
 * rule through its own Clone, which gives it a new rule id and new condition ids, and rebuilds
 * each action of a recognized type as a new object instead of sharing it.
 */
namespace Lantedor.Plugins.Correlation.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Actions;

    /// <summary>
    /// A correlation rule, comprised of an AST of <see cref="Condition"/>s.
    /// </summary>
    [DataContract]
    public sealed class CorrelationRuleWithActions : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members unknown to this class across data contract round trips.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Serializable Data

        [DataMember]
        public CorrelationRule Rule { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public bool HasExpirationDate { get; set; }

        [DataMember]
        public List<RuleActionSettings> Actions { get; set; }

        [DataMember]
        public long ReactivationThresholdMs { get; set; }

        [DataMember]
        public int Version { get; set; } = 1;

        #endregion

        /// <summary>
        /// Defaults are a new rule, an empty description and action list, no expiration (MinValue
        /// with the flag off) and a ReactivationThresholdMs of -1.
        /// </summary>
        public CorrelationRuleWithActions()
        {
            Rule = new CorrelationRule();
            Description = string.Empty;
            ExpirationDate = DateTime.MinValue;
            HasExpirationDate = false;
            Actions = new List<RuleActionSettings>();
            ReactivationThresholdMs = -1;
        }

        #region Clone

        /// <summary>
        /// Clones this instance, with a new ID instead.
        /// </summary>
        public CorrelationRuleWithActions Clone()
        {
            // Rule.Clone gives a new RuleId and a copy of the rule's condition tree.
            var result = new CorrelationRuleWithActions
            {
                Rule = Rule.Clone(),
                Description = Description,
                HasExpirationDate = HasExpirationDate,
                ExpirationDate = ExpirationDate,
                Version = Version,
                Actions = new List<RuleActionSettings>(),
                ReactivationThresholdMs = ReactivationThresholdMs
            };

            // Actions are rebuilt by type: alarm triggers get an empty AlarmId and a copied
            // recipient list, custom events keep their EventId, and email actions get a copied
            // recipient list, with null lists kept null. Any other RuleActionSettings type is not
            // added to the clone.
            if (Actions?.Count > 0)
            {
                foreach (var action in Actions)
                {
                    if (action is TriggerAlarmSettings triggerAlarm)
                    {
                        result.Actions.Add(new TriggerAlarmSettings
                        {
                            AlarmId = Guid.Empty, // Reset the Id in the clone.
                            Recipients = triggerAlarm.Recipients == null ? null : new List<Guid>(triggerAlarm.Recipients)
                        });
                    }
                    else if (action is TriggerCustomEventSettings triggerCustomEvent)
                    {
                        result.Actions.Add(new TriggerCustomEventSettings
                        {
                            EventId = triggerCustomEvent.EventId
                        });
                    }
                    else if (action is SendEmailSettings sendEmailSettings)
                    {
                        result.Actions.Add(new SendEmailSettings
                        {
                            Recipients = sendEmailSettings.Recipients == null ? null : new List<Guid>(sendEmailSettings.Recipients)
                        });
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
