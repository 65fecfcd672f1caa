namespace Lantedor.Plugins.Correlation.Rules.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// An action run when a correlation rule is triggered.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TriggerAlarmSettings))]
    [KnownType(typeof(TriggerCustomEventSettings))]
    [KnownType(typeof(SendEmailSettings))]
    public abstract class RuleActionSettings : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Triggers the alarm <see cref="AlarmId"/> for the given recipients.
    /// </summary>
    [DataContract]
    public sealed class TriggerAlarmSettings : RuleActionSettings
    {
        [DataMember]
        public Guid AlarmId { get; set; }

        [DataMember]
        public List<Guid> Recipients { get; set; }
    }

    /// <summary>
    /// Raises the custom event <see cref="EventId"/>.
    /// </summary>
    [DataContract]
    public sealed class TriggerCustomEventSettings : RuleActionSettings
    {
        [DataMember]
        public int EventId { get; set; }
    }

    /// <summary>
    /// Sends an email to the given recipients.
    /// </summary>
    [DataContract]
    public sealed class SendEmailSettings : RuleActionSettings
    {
        [DataMember]
        public List<Guid> Recipients { get; set; }
    }
}
