/*
 * Holds one alarm occurrence as a bindable object. It is built either from an SDK REST alarm
 * instance plus display names supplied by the caller, or by copying another IAlarmInstance. Every
 * constructor chains to the full-field constructor, which assigns the scalar properties, zeroes
 * the coordinates and defaults the entity list. The calling constructor's body then runs and sets
 * Latitude, Longitude and, where available, Context, so those values replace the zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.General.Services
{
    public class AlarmInstance : Bindable, IAlarmInstance
    {
        /// <summary>
        /// Set only by the SDK-wrapping constructor; instances copied from another IAlarmInstance
        /// leave it null.
        /// </summary>
        private Lantedor.Sdk.Rest.Client.Client.Interfaces.IAlarmInstance? _wrappedAlarmInstance = null;
        public int InstanceId { get; set; }
        public Guid AlarmId { get; set; }
        public string AlarmName { get; }
        public int Priority { get; set; }
        public Guid SourceId { get; set; }
        public string SourceName { get; }
        public string State { get; set; }
        public DateTime TriggerTime { get; set; }
        public string TriggerEvent { get; set; }
        public DateTime AcknowledgedTime { get; set; }
        public Guid AcknowledgedBy { get; set; }
        public string AcknowledgedReason { get; set; }
        public string AcknowledgedByName { get; }
        public DateTime InvestigatedTime { get; set; }
        public Guid InvestigatedBy { get; set; }
        public string InvestigatedByName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public List<Guid> AttachedEntities { get; set; }
        public string Color { get; }
        public string Context { get; set; }

        /// <summary>
        /// Maps SDK names onto this model: the SDK Guid becomes AlarmId and TriggerEntity becomes
        /// SourceId, while the display names and color come from the caller.
        /// </summary>
        public AlarmInstance(Lantedor.Sdk.Rest.Client.Client.Interfaces.IAlarmInstance instance, string alarmName, string sourceName, string ackByName, string investigatedByName, List<Guid> attachedEntities, string color)
            : this(instance.InstanceID, instance.Guid, alarmName, instance.Priority, instance.TriggerEntity, sourceName, instance.State, instance.TriggerTime, instance.TriggerEvent, instance.AckBy, instance.AckTime, ackByName, instance.InvestigatedBy, instance.InvestigatedTime, investigatedByName, attachedEntities, color)
        {
            _wrappedAlarmInstance = instance;
            // Without dynamic content, Context stays null. Otherwise the XML is parsed and the
            // value of the first Context element found anywhere in it is used; malformed XML or a
            // missing Context element makes the constructor throw.
            if (instance.DynamicContent != null)
            {
                var dynamicContent = XDocument.Parse(instance.DynamicContent);

                Context = dynamicContent.Descendants("Context").First().Value;
            }
                Latitude = instance.Latitude;
                Longitude = instance.Longitude;
        }

        public AlarmInstance(IAlarmInstance instance) : this(instance, instance.Color)
        {
        }

        /// <summary>
        /// Copies every field of another alarm instance but replaces its color; the one-argument
        /// overload passes the source's own color here.
        /// </summary>
        public AlarmInstance(IAlarmInstance instance, string color)
            : this(instance.InstanceId, instance.AlarmId, instance.AlarmName, instance.Priority, instance.SourceId,
                   instance.SourceName, instance.State, instance.TriggerTime, instance.TriggerEvent, instance.AcknowledgedBy,
                   instance.AcknowledgedTime, instance.AcknowledgedByName, instance.InvestigatedBy, instance.InvestigatedTime,
                   instance.InvestigatedByName, instance.AttachedEntities, color)
        {
            Latitude = instance.Latitude;
            Longitude = instance.Longitude;
            Context = instance.Context;
        }

        public AlarmInstance(int instanceId, Guid alarmId, string alarmName, int priority, Guid sourceId, string sourceName,
                             string state, DateTime triggerTime, string triggerEvent, Guid acknowledgedBy, DateTime acknowledgedTime,
                             string ackByName, Guid investigatedBy, DateTime investigatedTime, string investigatedByName,
                             List<Guid> attachedEntities, string color)
        {
            InstanceId = instanceId;
            AlarmId = alarmId;
            AlarmName = alarmName;
            Priority = priority;
            SourceId = sourceId;
            SourceName = sourceName;
            State = state;
            TriggerTime = triggerTime;
            TriggerEvent = triggerEvent;
            AcknowledgedBy = acknowledgedBy;
            AcknowledgedByName = ackByName;
            AcknowledgedTime = acknowledgedTime;
            InvestigatedBy = investigatedBy;
            InvestigatedTime = investigatedTime;
            InvestigatedByName = investigatedByName;
            // Coordinates start at zero because this constructor takes no coordinate parameters;
            // the chaining constructors overwrite them afterwards.
            Longitude = Latitude = 0d;
            // A null entity list becomes an empty one, so callers can enumerate AttachedEntities
            // right after construction without a null check.
            AttachedEntities = attachedEntities ?? new List<Guid>();
            Color = color;
        }
    }
}
