using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Event that is raised when an Alarm manager is created or deleted.
    /// </summary>
    public interface IAlarmEvent: IRoutableEvent
    {
        /// <summary>
        /// Provides additional information about triggering cause.
        /// </summary>
        IDynamicContentInfo DynamicContent { get; set; }

        /// <summary>
        /// Instance id of the alarm.
        /// </summary>
        int InstanceId { get; set; }

        /// <summary>
        /// Gets the priority of the alarm instance. A lower value corresponds to a higher priority. Possible values: Invalid = 0 , MaxPriority = 1 , HighPriority = 49 , MediumPriority = 500 , LowPriority = 1000 , MinPriority = 65535 .
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Gets the position of the instance in the alarm event chain. Possible values: First = 0 , Propagated = 1 , Chained = 2 .
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        int PropagationLevel { get; set; }

        /// <summary>
        /// The SC_TRIGGER_SRC_CONDITION_STATE value that indicates how the triggering entity reached the alarm trigger condition.
        /// Min value: 0
        /// Max value: 1024
        /// </summary>
        int SourceConditionState { get; set; }

        /// <summary>
        /// The SC_TRIGGER_SRC_CONDITION_TYPE value that indicates the source trigger condition cause that lead to the alarm.
        /// </summary>
        string SourceConditionType { get; set; }

        /// <summary>
        /// GUID of the entity triggering the alarm, could be System.Guid.Empty if unknown.
        /// </summary>
        Guid TriggerEntity { get; set; }

        /// <summary>
        /// Brief description of the triggering entity.
        /// </summary>
        string TriggerEntityDesc { get; set; }

        /// <summary>
        /// Cached entity type of the triggering entity.
        /// </summary>
        string TriggerEntityType { get; set; }

        /// <summary>
        /// The SC_TRIGGER_SRC_ENTITY_TYPE value that indicates the type of trigger in the triggering entity description.
        /// </summary>
        string TriggerEvent { get; set; }
    }
}
