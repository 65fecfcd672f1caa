namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using Attributes;
    using Interfaces;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Collections.ObjectModel;
    using Helpers;
    using System.Net;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an alarm entity
    /// </summary>
    [EntityType("Alarms", typeof(IAlarmEntity), typeof(AlarmEntity))]
    public class AlarmEntity : Entity, IAlarmEntity
    {

        /// <summary>
        /// Recipient in the context of an alarm entity.
        /// </summary>
        public class Recipient : FieldObject, IRecipient
        {
            /// <summary>
            /// Gets the id of the recipient.
            /// </summary>
            [Field(nameof(Id))]
            public Guid Id
            {
                get => GetField<Guid>();
                set => SetField(value);
            }

            /// <summary>
            /// Gets the propagation level of a recipient. 
            /// 0: Only this alarm
            /// 1: This alarm with priority increment
            /// </summary>
            [Field(nameof(PropagationLevel))]
            public int PropagationLevel
            {
                get => GetField<int>();
                set => SetField(value);
            }

            /// <summary>
            /// Reset all to default values
            /// </summary>
            public override void InitializeAllFields()
            {
                // The reset gives Guid.Empty and level 0, which is "Only this alarm" by the rule
                // in PropagationLevel's summary.
                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(PropagationLevel), 0);
            }
        }

        /// <summary>
        /// Trigger information for <see cref="TriggerAsync(ITriggerInfo?, CancellationToken?)" />.
        /// </summary>
        public class TriggerInfo : FieldObject, ITriggerInfo
        {
            /// <summary>
            /// Gets or sets the Id of the source entity that triggered this alarm.
            /// </summary>
            [Field(nameof(SourceEntity))]
            public Guid? SourceEntity
            {
                get => GetField<Guid?>();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the latitude where the alarm was created.
            /// </summary>
            [Field(nameof(Latitude))]
            public double? Latitude
            {
                get => GetField<double?>();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the longitude where the alarm was created.
            /// </summary>
            [Field(nameof(Longitude))]
            public double? Longitude
            {
                get => GetField<double?>();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the entities to attach to the alarm when it is triggered.
            /// </summary>
            [Field(nameof(AttachedEntities))]
            public IList<Guid> AttachedEntities
            {
                // Lists come back through GetFieldArray; whether a change to the returned list
                // reaches the stored field depends on that helper.
                get => GetFieldArray<Guid>();
                set => SetFieldArray(value);
            }

            /// <summary>
            /// Gets or sets the context of the alarm when it is triggered.
            /// </summary>
            [Field(nameof(Context))]
            public string? Context
            {
                get => GetField();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the forced recipients to receive the activation of a manual alarm.
            /// </summary>
            [Field(nameof(ForwardedRecipients))]
            public IList<Guid> ForwardedRecipients
            {
                get => GetFieldArray<Guid>();
                set => SetFieldArray(value);
            }

            /// <summary>
            /// Gets or sets the priority of the alarm when it is triggered.
            /// The valid values are the integers from 1 to 254, 1 being the highest priority
            /// </summary>
            [Field(nameof(Priority))]
            public byte? Priority
            {
                get => GetField<byte?>();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the list of URLs that contain specific information about the alarm when it is triggered.
            /// </summary>
            [Field(nameof(Urls))]
            public IList<string> Urls
            {
                get => GetFieldArray<string>();
                set => SetFieldArray(value);
            }

            /// <summary>
            /// Reset all to default values
            /// </summary>
            public override void InitializeAllFields()
            {
                // SourceEntity is nullable, but the reset stores Guid.Empty, not null, so a reset
                // object sends an empty Guid.
                SetField(nameof(SourceEntity), Guid.Empty);
                // Latitude and longitude reset to 0.0, not null, so a reset object reports
                // coordinates of zero instead of leaving them out.
                SetField(nameof(Latitude), 0.0);
                SetField(nameof(Longitude), 0.0);
                // Each list field gets its own new list, so reset objects never share a
                // collection.
                SetFieldArray(nameof(AttachedEntities), new List<Guid>());
                SetField(nameof(Context), "");
                SetFieldArray(nameof(ForwardedRecipients), new List<Guid>());
                // This stores the int 0, which lies outside the 1 to 254 range in the Priority
                // summary. Byte values 0 and 255 are not valid priorities.
                SetField(nameof(Priority), 0);
                SetFieldArray(nameof(Urls), new List<string>());
            }
        }

        /// <summary>
        /// Gets or sets the duration (in seconds) of an alarm's video recording.
        /// </summary>
        [Field(nameof(AlarmRecordingTime))]
        [FieldValidFlags(2)]
        public int AlarmRecordingTime
        {
            get => GetField<int>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets whether the alarm's video recording is automatically switched to the smart codec in bandwidth-constrained environments.
        /// </summary>
        [Field(nameof(AlarmVideoMode))]
        [FieldValidFlags(2)]
        public string? AlarmVideoMode
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the audio (WAV) file to play for the alarm in each user application, or null if no alarm audio file is selected.
        /// </summary>
        [Field(nameof(AudioFile))]
        [FieldValidFlags(2)]
        public Guid AudioFile
        {
            // This is a non-nullable Guid, so "no audio file" can only be seen here as a Guid
            // value, never as null.
            get => GetField<Guid>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets time (in seconds) that needs to pass before the alarm is automatically acknowledged by any recipient.
        /// </summary>
        [Field(nameof(AutoAckAfter))]
        [FieldValidFlags(2)]
        public short AutoAckAfter
        {
            // short holds at most 32767 seconds here, while AlarmRecordingTime and
            // ProtectVideoPeriod use int.
            get => GetField<short>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets whether the alarm can be investigated.
        /// </summary>
        [Field(nameof(CanBeInvestigated))]
        [FieldValidFlags(2)]
        public bool CanBeInvestigated
        {
            get => GetField<bool>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a HEX value that represents the color used to identify the alarm in each user application.
        /// </summary>
        [Field(nameof(Color))]
        [FieldValidFlags(2)]
        public string? Color
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets whether the activation of the alarm will create an incident in an user application.
        /// </summary>
        [Field(nameof(CreateIncident))]
        [FieldValidFlags(2)]
        public bool CreateIncident
        {
            get => GetField<bool>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets how the alarm is distributed in the system.
        /// </summary>
        [Field(nameof(DistributionMode))]
        [FieldValidFlags(2)]
        public string? DistributionMode
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets minimum time (in seconds) that an alarm remains active after the source entity of the alarm returns to normal.
        /// </summary>
        [Field(nameof(DwellTime))]
        [FieldValidFlags(2)]
        public short DwellTime
        {
            get => GetField<short>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets whether this alarm has a procedure that must be followed by an operator, or if the alarm can be quickly acknowledged without following the procedure.
        /// </summary>
        [Field(nameof(EnableProcedure))]
        [FieldValidFlags(2)]
        public bool EnableProcedure
        {
            get => GetField<bool>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets amount of time (in seconds) to rewind on every video recording associated with an alarm.
        /// </summary>
        [Field(nameof(PlaybackPreTriggerTime))]
        [FieldValidFlags(2)]
        public short PlaybackPreTriggerTime
        {
            get => GetField<short>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets where the preview should be displayed in user applications when the alarm is activated.
        /// </summary>
        [Field(nameof(PreviewDefaultPosition))]
        [FieldValidFlags(2)]
        public string? PreviewDefaultPosition
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the video mode to use for the alarm preview.
        /// </summary>
        [Field(nameof(PreviewSourceVideoMode))]
        [FieldValidFlags(2)]
        public string? PreviewSourceVideoMode
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a priority ranking for the alarm.
        /// </summary>
        [Field(nameof(Priority))]
        [FieldValidFlags(2)]
        public int Priority
        {
            // This is a plain int with no range check, so values the trigger rules treat as
            // invalid can still be set.
            get => GetField<int>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the path of an HTML file used to define the procedure of the alarm in user applications. Accepts text length of up to 512 characters. A valid path is a valid URL.
        /// </summary>
        [Field(nameof(Procedure))]
        [FieldValidFlags(2)]
        public string? Procedure
        {
            get => GetField(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets how many seconds the recordings associated with this alarm should be preserved.
        /// </summary>
        [Field(nameof(ProtectVideoPeriod))]
        [FieldValidFlags(2)]
        public int ProtectVideoPeriod
        {
            get => GetField<int>(); set => SetField(value);
        }

        /// <summary>
        /// Gets or sets time (in milliseconds) required for a source entity to return to normal before the alarm can be triggered again.
        /// </summary>
        [Field(nameof(RearmThreshold))]
        [FieldValidFlags(2)]
        public short RearmThreshold
        {
            // Unlike the other time fields, this one is in milliseconds. A short caps it at 32767
            // ms.
            get => GetField<short>(); set => SetField(value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AlarmEntity() : base("Alarms")
        {
        }

        /// <summary>
        /// Clone a <see cref="IEntity"/> as a <see cref="AlarmEntity"/>
        /// </summary>
        /// <param name="source"></param>
        public AlarmEntity(IEntity source) : base(source) { }

        /// <summary>
        /// Gets a collection of alarm entities attached to this alarm.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns></returns>
        [FieldValidFlags(2)]
        public async Task<ObservableCollection<IEntity>> GetAttachedEntitiesAsync(IQueryFilter? query = default)
        {
            // The literal "AttachedEntities" must match the name used by
            // TriggerInfo.AttachedEntities and the server relation. A rename breaks the link
            // silently.
            return await GetGuidRelationAsync("AttachedEntities", "Id", false, query);
        }

        /// <summary>
        /// Acknowledges the alarm and sends a high priority ACK message to all clients, alerting them that an end-user has "seen" the alarm.
        /// </summary>
        /// <param name="token">Propagates notification that operations should be canceled.</param>
        /// <returns></returns>
        public async Task<IRestResponse> ForceAckAsync(CancellationToken? token = null)
        {
            // ForceAck sends no body, so a null JContainer is passed. The cast picks the overload
            // that takes a JContainer.
            return await ExecuteRequestTransactionAsync("ForceAck", "POST", null, (response) =>
            {
                // No specific response handling needed
                return Task.FromResult(response);
            }, token);
        }

        /// <summary>
        /// Gets a list of recipients associated with this alarm configuration.
        /// Forced recipients are not included in the results.
        /// </summary>
        /// <returns>Returns an <see cref="ObservableCollection{Recipient}"/>array of recipients.</returns>
        [FieldValidFlags(0b00000000_00000100)]
        public async Task<ObservableCollection<IRecipient>> GetRecipientsAsync()
        {
            // Results are built as Recipient field objects and returned through IRecipient. The
            // same bit flag as GetRecipientAsync ties both calls to one field group.
            return await GetFieldObjectRelationAsync<Recipient, IRecipient>("Recipients", "Id", false, true);
        }

        /// <summary>
        /// Gets a collection of schedules under which the alarm entity is allowed or denied access to other entities.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns></returns>
        [FieldValidFlags(0b00000000_10000000)]
        public async Task<ObservableCollection<IEntity>> GetSchedulesAsync(IQueryFilter? query = default)
        {
            // The bit flag 0b10000000 marks a different field group from the recipient calls,
            // which use 0b100.
            return await GetGuidRelationAsync("Schedules", "Id", false, query);
        }

        /// <summary>
        /// Triggers the alarm using optional information. If there is no recipient in the query, this API waits for the alarm confirmation before returning from the call. If at least one recipient is specified, this API acts as fire and forget and returns with a 202 error code.
        /// </summary>
        /// <param name="value">The optional information.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public async Task<int> TriggerAsync(ITriggerInfo? value = null, CancellationToken? token = null)
        {
            // A null value is replaced by a fresh TriggerInfo, so the request body is always a
            // JSON object, never null. The argument false is passed to ToJson unchanged.
            return await ExecuteRequestTransactionAsync("Trigger", "POST", (value ?? new TriggerInfo()).ToJson(false), (response) =>
            {
                // Both 201 and 200 are read as success and parsed for the new alarm instance Id.
                // Any other status, including the 202 named in the summary, falls through and
                // yields -1 without reading the body.
                if (response.StatusCode == HttpStatusCode.Created || // Fire and forget
                    response.StatusCode == HttpStatusCode.OK) // Wait for the alarm confirmation
                {
                    // JObject.Parse throws if the body is not a JSON object, so a success status
                    // with an empty or non-object body fails the task instead of returning -1.
                    var result = JObject.Parse(response.Body);
                    // The null-forgiving operator only silences the compiler; if the body has no
                    // integer "Id", reading Value fails at run time.
                    return Task.FromResult(result.SelectIntToken("Id")!.Value);
                }

                // -1 is the failure sentinel, so callers must check for it rather than treat every
                // returned number as an instance Id.
                return Task.FromResult(-1);
            }, token);
        }

        /// <summary>
        /// Retrieves the recipients of this alarm.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        [FieldValidFlags(0b00000000_00000100)]
        public async Task<ObservableCollection<IRecipient>> GetRecipientAsync(Guid user, bool recursive)
        {
            // The user Guid uses its default format when placed in the path segment.
            var api = $"Recipients/{user}";

            // The Recursive query string is added only when recursive is true; otherwise the
            // server's default applies.
            if (recursive)
            {
                api += "?Recursive=True";
            }

            // The relation path may carry a query string here, unlike GetRecipientsAsync, which
            // always asks for the plain "Recipients" relation.
            return await GetFieldObjectRelationAsync<Recipient, IRecipient>(api, "Id", false, true);
        }
    }
}
