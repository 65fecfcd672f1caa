using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Threading;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represent an Alarm entity.
    /// </summary>
    public interface IAlarmEntity : IEntity
    {
        /// <summary>
        /// Duration of the video clip recorded and sent to Security Center.
        /// Min value: -1
        /// Max value: 3600
        /// </summary>
        [Field("AlarmRecordingTime")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        int AlarmRecordingTime { get; set; }

        /// <summary>
        /// Video mode to use when sending video upon alarm triggers.
        /// </summary>
        [Field("AlarmVideoMode")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string AlarmVideoMode { get; set; }

        /// <summary>
        /// The audio file to play when the alarm is triggered.
        /// </summary>
        [Field("AudioFile")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        Guid AudioFile { get; set; }

        /// <summary>
        /// Time interval in second after which the alarm will be automatically acknowledged if no operator has done it. Zero means never.
        /// Min value: 0
        /// Max value: 32767
        /// </summary>
        [Field("AutoAckAfter")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        short AutoAckAfter { get; set; }

        /// <summary>
        /// Flag indicating if alarm can be investigated.
        /// </summary>
        [Field("CanBeInvestigated")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        bool CanBeInvestigated { get; set; }

        /// <summary>
        /// RGB color to use when displaying the alarm in the alarm manager.
        /// </summary>
        [Field("Color")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string Color { get; set; }

        /// <summary>
        /// Flag indicating if this alarm can be assigned to a certain incident or can create one if not.
        /// </summary>
        [Field("CreateIncident")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        bool CreateIncident { get; set; }

        /// <summary>
        /// Determines if an alarm should be viewable by its creator only. Possible values: Unspecified = 0 , Creator = 1 , All = 4294967295 .
        /// </summary>
        [Field("DistributionMode")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string DistributionMode { get; set; }

        /// <summary>
        /// Time in second that the alarm will be held active after a trigger event ends.
        /// Min value: 0
        /// Max value: 32767
        /// </summary>
        [Field("DwellTime")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        short DwellTime { get; set; }

        /// <summary>
        /// Flag indicating if the alarm response procedure must be enabled.
        /// </summary>
        [Field("EnableProcedure")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        bool EnableProcedure { get; set; }

        /// <summary>
        /// Duration of the video clip to playback before the alarm.
        /// Min value: 0
        /// Max value: 32767
        /// </summary>
        [Field("PlaybackPreTriggerTime")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        short PlaybackPreTriggerTime { get; set; }

        /// <summary>
        /// Video default position to display when the alarm triggers. Possible values: OnTriggeringEntity = 0 , OnSpecificEntity = 1 .
        /// </summary>
        [Field("PreviewDefaultPosition")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string PreviewDefaultPosition { get; set; }

        /// <summary>
        /// Video mode to use when sending a playback video to the user in the event of an alarm.
        /// </summary>
        [Field("PreviewSourceVideoMode")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string PreviewSourceVideoMode { get; set; }

        /// <summary>
        /// Alarm priority used to sort the alarm manager. The lower the value, the higher the priority.
        /// Min value: 1
        /// Max value: 1000
        /// </summary>
        [Field("Priority")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        int Priority { get; set; }

        /// <summary>
        /// The procedure used when investigating the alarm.
        /// </summary>
        [Field("Procedure")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        string Procedure { get; set; }

        /// <summary>
        /// Time in seconds to protect the video.
        /// Max value: 2147483647
        /// </summary>
        [Field("ProtectVideoPeriod")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        int ProtectVideoPeriod { get; set; }

        /// <summary>
        /// Determines if alarm should be re-triggerable or not. Possible values: Unspecified = 0 , NonRearmable = 1 , Rearmable = 2 , Automatic = 4 .
        /// </summary>
        [Field("RearmThreshold")]
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        short RearmThreshold { get; set; }

        /// <summary>
        /// Gets all associated entities by this entity.
        /// </summary>
        /// <returns>All entities associated by this entity.</returns>
        [FieldValidFlags(FieldValidFlags.ReadAll)]
        Task<ObservableCollection<IEntity>> GetAttachedEntitiesAsync(IQueryFilter? query = null);

        /// <summary>
        /// Force the acknowledge of the associated alarm.
        /// </summary>
        Task<IRestResponse> ForceAckAsync(CancellationToken? token = null);

        /// <summary>
        /// Gets all recipients of this alarm.
        /// </summary>
        /// <returns>All recipients of this alarm.</returns>
        [FieldValidFlags(FieldValidFlags.Recipients)]
        Task<ObservableCollection<IRecipient>> GetRecipientsAsync();

        /// <summary>
        /// Gets all schedules of this alarm.
        /// </summary>
        /// <returns>All schedules of this alarm.</returns>
        [FieldValidFlags(FieldValidFlags.AlarmSchedule)]
        Task<ObservableCollection<IEntity>> GetSchedulesAsync(IQueryFilter? query = null);

        /// <summary>
        /// Manually triggers the alarm.
        /// </summary>
        /// <remarks>A manually triggered alarm occurs without any sources.</remarks>
        Task<int> TriggerAsync(ITriggerInfo? value = null, CancellationToken? token = null);

        /// <summary>
        /// Gets all recipients of this alarm.
        /// </summary>
        /// <param name="user">The user Guid to get recipient information about.</param>
        /// <param name="recursive">To return user's associated users rather than the user itself.</param>
        /// <returns>All recipients of this alarm.</returns>        
        [FieldValidFlags(FieldValidFlags.Recipients)]
        Task<ObservableCollection<IRecipient>> GetRecipientAsync(Guid user, bool recursive);
    }
}
