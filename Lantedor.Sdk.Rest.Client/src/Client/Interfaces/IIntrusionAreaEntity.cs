using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IntrusionAreaEntity" />.
    /// </summary>
    public interface IIntrusionAreaEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the AlarmState.
        /// </summary>
        [Field("AlarmState")]
        [FieldValidFlags(1 << 10)]
        string AlarmState { get; set; }

        /// <summary>
        /// Gets or sets the AlarmTriggeringInput.
        /// </summary>
        [Field("AlarmTriggeringInput")]
        [FieldValidFlags(1 << 1)]
        Guid AlarmTriggeringInput { get; set; }

        /// <summary>
        /// Gets or sets the AlarmTriggeringOutput.
        /// </summary>
        [Field("AlarmTriggeringOutput")]
        [FieldValidFlags(1 << 1)]
        Guid AlarmTriggeringOutput { get; set; }

        /// <summary>
        /// Gets or sets the ArmingState.
        /// </summary>
        [Field("ArmingState")]
        [FieldValidFlags(1 << 10)]
        string ArmingState { get; set; }

        /// <summary>
        /// Gets the Capabilities.
        /// </summary>
        [Field("Capabilities")]
        [FieldValidFlags(1 << 1)]
        string Capabilities { get; }

        /// <summary>
        /// Gets or sets the ExtensionStatus.
        /// </summary>
        [Field("ExtensionStatus")]
        [FieldValidFlags(1 << 23)]
        string ExtensionStatus { get; set; }

        /// <summary>
        /// Gets the InputActive.
        /// </summary>
        [Field("InputActive")]
        bool InputActive { get; }

        /// <summary>
        /// Gets the InputTrouble.
        /// </summary>
        [Field("InputTrouble")]
        bool InputTrouble { get; }

        /// <summary>
        /// Gets or sets the IntrusionUnit.
        /// </summary>
        [Field("IntrusionUnit")]
        [FieldValidFlags(1 << 13)]
        Guid IntrusionUnit { get; set; }

        /// <summary>
        /// Gets the IsArmed.
        /// </summary>
        [Field("IsArmed")]
        bool IsArmed { get; }

        /// <summary>
        /// Gets the IsBypassed.
        /// </summary>
        [Field("IsBypassed")]
        bool IsBypassed { get; }

        /// <summary>
        /// Gets or sets the PhysicalName.
        /// </summary>
        [Field("PhysicalName")]
        [FieldValidFlags(1 << 1)]
        string PhysicalName { get; set; }

        /// <summary>
        /// Gets or sets the SynergisArea.
        /// </summary>
        [Field("SynergisArea")]
        [FieldValidFlags(1 << 1)]
        Guid SynergisArea { get; set; }

        /// <summary>
        /// Acknowledge the triggered alarm related to this area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> AcknowledgeIntrusionAlarmAsync(System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Arm area.
        /// </summary>
        /// <param name="value">ArmData parameter containing ArmData scope - type and timing.</param>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> ArmZoneAsync(IArmData value, System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Cancels an arming operation while the delay period is still in progress.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> CancelPostponeArmingAsync(System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Disarm area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> DisarmZoneAsync(System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Gets the inputs of the IntrusionArea. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of inputs represented as IInput objects.</returns>
        [FieldValidFlags(1 << 1)]
        Task<ObservableCollection<IEntity>> GetInputsAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets the members of the IntrusionArea. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of members represented as IEntity objects, they can be of type IAreaEntity, IInputEntity, or IOutputEntity.</returns>
        [FieldValidFlags(1 << 19)]
        Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

        /// <summary>
        /// Postpone arming by delaying execution of the arming operation. The executed operation is the one provided in the GetArmingCommand
        /// </summary>
        /// <param name="delay">Timing in milliseconds. Value must be between 0(0s) and 28 800 000(8h) inclusively.</param>
        /// <param name="masterArm">Determines if your arm command is from user or not.</param>
        /// <param name="armingDelay">Timing in milliseconds. Value must be between 0(0s) and 28 800 000(8h) inclusively.</param>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> PostponeArmingAsync(long delay, bool masterArm, long armingDelay, System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Silence the triggered alarm related to this area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> SilenceIntrusionAlarmAsync(System.Threading.CancellationToken? token = default);

        /// <summary>
        /// Trigger an alarm on the area to indicate an intrusion event.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        Task<IRestResponse> TriggerIntrusionAlarmAsync(System.Threading.CancellationToken? token = default);
    }
}
