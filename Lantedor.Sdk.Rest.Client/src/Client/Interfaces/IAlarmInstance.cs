using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an alarm instance.
    /// </summary>
    public interface IAlarmInstance: IReportInstanceResult
    {
        /// <summary>
        /// Gets the instance ID of this alarm instance. This value is only unique inside the alarm report it was captured for.
        /// Min value: 0
        /// Max value: 4294967295
        /// </summary>
        int InstanceID { get; set; }

        /// <summary>
        /// Gets the unique identifier of this alarm instance. This value is globally unique for every occurrence of an alarm.
        /// </summary>
        Guid Guid { get; set; }

        /// <summary>
        /// Gets the trigger time of the alarm. This value corresponds to the moment when the alarm was triggered.
        /// </summary>
        DateTime TriggerTime { get; set; }

        /// <summary>
        /// The entity that triggered this alarm. This value corresponds to a camera when the alarm is triggered by motion detection or by a camera event, or the alarm itself when it is triggered manually or by schedule.
        /// </summary>
        Guid TriggerEntity { get; set; }

        /// <summary>
        /// Gets an event that triggered the alarm. This corresponds to the enum value describing the trigger cause.
        /// </summary>
        string TriggerEvent { get; set; }

        /// <summary>
        /// The custom event id that triggered the alarm. You can find this id from custom event entity. This field will be 0 if the triggering event is not custom event.
        /// </summary>
        int CustomEventId { get; set; }

        /// <summary>
        /// Gets the creation time of the alarm. This value corresponds to the moment when the alarm was inserted to the system. This moment is not exactly equal the time the alarm was triggered.
        /// </summary>
        DateTime CreationTime { get; set; }

        /// <summary>
        /// The ack time of the alarm.
        /// </summary>
        DateTime AckTime { get; set; }

        /// <summary>
        /// Gets the user who acknowledged this alarm. This value may be null if no one has acknowledged this alarm.
        /// </summary>
        Guid AckBy { get; set; }

        /// <summary>
        /// The reason used to ack the alarm.
        /// </summary>
        string AckReason { get; set; }

        /// <summary>
        /// The external instance id. Can be null if not specified when triggering the alarm.
        /// </summary>
        int ExternalInstanceID { get; set; }

        /// <summary>
        /// The period the archiver server was offline at the moment of alarm creation. The value is measured in days.
        /// Min value: 0
        /// Max value: 255
        /// </summary>
        byte OfflinePeriod { get; set; }

        /// <summary>
        /// The SUBTYPE value of the trigger event.
        /// </summary>
        int TriggerEventSubType { get; set; }

        /// <summary>
        /// A text string that represents any information about how to handle the alarm instance. This information is read from the alarm source.
        /// </summary>
        string State { get; set; }

        /// <summary>
        /// The user who was last investigating the alarm.
        /// </summary>
        Guid InvestigatedBy { get; set; }

        /// <summary>
        /// The DateTime when the alarm got investigated.
        /// </summary>
        DateTime InvestigatedTime { get; set; }

        /// <summary>
        /// Flag indicating if the trigger generation occurred because a trigger source (such as an input) has actually reached a certain condition (such as open or floating) from a certain condition and staying in that condition for a while.
        /// <see langword="true"/> if the alarm is trigger because the source is in a certain condition.
        /// <see langword="false"/> ohterwise.
        /// </summary>
        bool HasSourceCondition { get; set; }

        /// <summary>
        /// Gets the dynamic content of the action.
        /// </summary>
        string DynamicContent { get; set; }

        /// <summary>
        /// Gets the priority of the event. A lower value corresponds to a higher priority.
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Get the latitude value of the alarm.
        /// </summary>
        double Latitude { get; set; }

        /// <summary>
        /// Get the longitude value of the alarm.
        /// </summary>
        double Longitude { get; set; }

        /// <summary>
        /// The ID of the user providing the dynamic content.
        /// </summary>
        Guid DynamicContextBy { get; set; }

        /// <summary>
        /// String of the source may contain just Guid (when unknown) or the Guid / Name format.
        /// </summary>
        string DynamicContextByString { get; set; }

        /// <summary>
        /// The ID of the user providing the dynamic content from trigger source.
        /// </summary>
        Guid SourceDynamicContextBy { get; set; }

        /// <summary>
        /// String of the source may contain just Guid (when unknown) or the Guid / Name format.
        /// </summary>
        string SourceDynamicContextByString { get; set; }

        /// <summary>
        /// String of the source may contain just Guid (when unknown) or the Guid / Name format.
        /// </summary>
        string AckByString { get; set; }

        /// <summary>
        /// The ID of the user providing the ack from trigger source.
        /// </summary>
        Guid SourceAckBy { get; set; }

        /// <summary>
        /// String of the source may contain just Guid (when unknown) or the Guid / Name format.
        /// </summary>
        string SourceAckByString { get; set; }
    }
}
