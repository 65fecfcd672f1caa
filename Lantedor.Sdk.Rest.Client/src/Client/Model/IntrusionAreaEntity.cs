using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Defines the <see cref="IntrusionAreaEntity" />.
    /// </summary>
    [EntityType("IntrusionAreas", typeof(IIntrusionAreaEntity), typeof(IntrusionAreaEntity))]
    public class IntrusionAreaEntity : Entity, IIntrusionAreaEntity
    {
        /// <summary>
        /// Gets or sets the AlarmState.
        /// </summary>
        [Field("AlarmState")]
        [FieldValidFlags(1 << 10)]
        public string AlarmState
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the AlarmTriggeringInput.
        /// </summary>
        [Field("AlarmTriggeringInput")]
        [FieldValidFlags(1 << 1)]
        public Guid AlarmTriggeringInput
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the AlarmTriggeringOutput.
        /// </summary>
        [Field("AlarmTriggeringOutput")]
        [FieldValidFlags(1 << 1)]
        public Guid AlarmTriggeringOutput
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the ArmingState.
        /// </summary>
        [Field("ArmingState")]
        [FieldValidFlags(1 << 10)]
        public string ArmingState
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets the Capabilities.
        /// </summary>
        [Field("Capabilities")]
        [FieldValidFlags(1 << 1)]
        public string Capabilities => GetField();

        /// <summary>
        /// Gets or sets the ExtensionStatus.
        /// </summary>
        [Field("ExtensionStatus")]
        [FieldValidFlags(1 << 23)]
        public string ExtensionStatus
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets the InputActive.
        /// </summary>
        [Field("InputActive")]
        public bool InputActive => GetField<bool>();

        /// <summary>
        /// Gets the InputTrouble.
        /// </summary>
        [Field("InputTrouble")]
        public bool InputTrouble => GetField<bool>();

        /// <summary>
        /// Gets or sets the IntrusionUnit.
        /// </summary>
        [Field("IntrusionUnit")]
        [FieldValidFlags(1 << 13)]
        public Guid IntrusionUnit
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets the IsArmed.
        /// </summary>
        [Field("IsArmed")]
        public bool IsArmed => GetField<bool>();

        /// <summary>
        /// Gets the IsBypassed.
        /// </summary>
        [Field("IsBypassed")]
        public bool IsBypassed => GetField<bool>();

        /// <summary>
        /// Gets or sets the PhysicalName.
        /// </summary>
        [Field("PhysicalName")]
        [FieldValidFlags(1 << 1)]
        public string PhysicalName
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the SynergisArea.
        /// </summary>
        [Field("SynergisArea")]
        [FieldValidFlags(1 << 1)]
        public Guid SynergisArea
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionAreaEntity"/> class.
        /// </summary>
        public IntrusionAreaEntity()
            : base("IntrusionAreas")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionAreaEntity"/> class.
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The entity to copy.</param>
        public IntrusionAreaEntity(IEntity source)
            : base(source)
        {
        }

        /// <summary>
        /// Acknowledge the triggered alarm related to this area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> AcknowledgeIntrusionAlarmAsync(System.Threading.CancellationToken? token = default)
        {
            // Acknowledging sends no body, so the null JContainer is deliberate, and the response
            // is handed back unchanged through Task.FromResult.
            return ExecuteRequestTransactionAsync("AcknowledgeIntrusionAlarm", "POST", null, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Arm area.
        /// </summary>
        /// <param name="value">ArmData parameter containing ArmData scope - type and timing.</param>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> ArmZoneAsync(IArmData value, System.Threading.CancellationToken? token = default)
        {
            // The ArmData is serialized with ToJson(false) and cast to JContainer; a null value
            // throws here before any request is made.
            return ExecuteRequestTransactionAsync("ArmZone", "POST", value.ToJson(false), response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Cancels an arming operation while the delay period is still in progress.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> CancelPostponeArmingAsync(System.Threading.CancellationToken? token = default)
        {
            // Cancelling a postponed arm takes no parameters, so the request body is null, as for
            // the other alarm actions.
            return ExecuteRequestTransactionAsync("CancelPostponeArming", "POST", null, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Disarm area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> DisarmZoneAsync(System.Threading.CancellationToken? token = default)
        {
            // Disarming posts an empty body; the area's current state is neither read nor checked
            // before the request is sent.
            return ExecuteRequestTransactionAsync("DisarmZone", "POST", null, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Gets the inputs of the IntrusionArea. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of inputs represented as IInput objects.</returns>
        [FieldValidFlags(1 << 1)]
        public Task<ObservableCollection<IEntity>> GetInputsAsync(IQueryFilter query = null)
        {
            // Inputs are resolved through their "Id" field; the query may be null, in which case
            // no pagination, sorting or filtering is applied.
            return GetGuidRelationAsync("Inputs", "Id", false, query);
        }

        /// <summary>
        /// Gets the members of the IntrusionArea. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of members represented as IEntity objects, they can be of type IAreaEntity, IInputEntity, or IOutputEntity.</returns>
        [FieldValidFlags(1 << 19)]
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            // Members come back as plain IEntity values; callers must check the concrete type,
            // since one list can mix entity kinds.
            return GetGuidRelationAsync("Members", "Id", false, query);
        }

        /// <summary>
        /// Postpone arming by delaying execution of the arming operation. The executed operation is the one provided in the GetArmingCommand
        /// </summary>
        /// <param name="delay">Timing in milliseconds. Value must be between 0(0s) and 28 800 000(8h) inclusively.</param>
        /// <param name="masterArm">Determines if your arm command is from user or not.</param>
        /// <param name="armingDelay">Timing in milliseconds. Value must be between 0(0s) and 28 800 000(8h) inclusively.</param>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> PostponeArmingAsync(long delay, bool masterArm, long armingDelay, System.Threading.CancellationToken? token = default)
        {
            // The three values are gathered into a FieldObject so that they serialize under the
            // names "Delay", "MasterArm" and "ArmingDelay".
            var requestParams = new FieldObject();
            // The delay is passed through without a range check; it is taken in milliseconds, so
            // 28 800 000 stands for eight hours.
            requestParams.SetField("Delay", (JToken)delay);
            requestParams.SetField("MasterArm", (JToken)masterArm);
            // ArmingDelay is not validated against the documented 0 to 28 800 000 range before it
            // is sent.
            requestParams.SetField("ArmingDelay", (JToken)armingDelay);

            // The FieldObject is turned into JSON before the call, because the transaction takes a
            // JContainer body.
            var request = (JContainer)requestParams.ToJson(false);

            // The request goes out as a POST transaction, and the response is passed through
            // without any processing.
            return ExecuteRequestTransactionAsync("PostponeArming", "POST", request, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Silence the triggered alarm related to this area.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> SilenceIntrusionAlarmAsync(System.Threading.CancellationToken? token = default)
        {
            // Silencing the alarm is a bodiless POST, like acknowledging it; the two are separate
            // actions on the server.
            return ExecuteRequestTransactionAsync("SilenceIntrusionAlarm", "POST", null, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Trigger an alarm on the area to indicate an intrusion event.
        /// </summary>
        /// <returns>Returns the RestResponse.</returns>
        public Task<IRestResponse> TriggerIntrusionAlarmAsync(System.Threading.CancellationToken? token = default)
        {
            // Triggering the alarm also sends no body; the area itself is the only target of the
            // action.
            return ExecuteRequestTransactionAsync("TriggerIntrusionAlarm", "POST", null, response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Defines the <see cref="ArmData" /> sent when arming an area.
        /// </summary>
        public class ArmData : FieldObject, IArmData
        {
            /// <summary>
            /// Gets or sets the Scope.
            /// </summary>
            [Field("Scope")]
            public string Scope
            {
                // Scope is a free-form string; this class sets no allowed values for it.
                get => GetField();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the Timing.
            /// </summary>
            [Field("Timing")]
            public string Timing
            {
                // Timing is a string, and an empty value is the default set by
                // InitializeAllFields.
                get => GetField();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the Type.
            /// </summary>
            [Field("Type")]
            public string Type
            {
                // Type is likewise an unchecked string, serialized under the name "Type".
                get => GetField();
                set => SetField(value);
            }

            /// <summary>
            /// Gets or sets the CustomDelay.
            /// </summary>
            [Field("CustomDelay")]
            public long CustomDelay
            {
                // CustomDelay is read through GetField<long>; after InitializeAllFields the stored
                // token is null.
                get => GetField<long>();
                set => SetField(value);
            }

            /// <summary>
            /// Initializes all fields with their default values.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Each string field defaults to an empty string, so all keys are present when the
                // object is serialized.
                SetField("Scope", (JToken)"");
                SetField("Timing", (JToken)"");
                SetField("Type", (JToken)"");
                // CustomDelay is reset to a null token rather than zero, so the default is kept
                // apart from an explicit zero delay.
                SetField("CustomDelay", null);
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ArmData"/> class.
            /// </summary>
            public ArmData()
            {
            }
        }
    }
}
