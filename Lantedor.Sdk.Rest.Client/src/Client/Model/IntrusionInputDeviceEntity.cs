using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute maps the interface to this class. The class adds intrusion commands and alarm
    /// and bypass fields on top of the plain input state.
    /// </summary>
    [EntityType(typeof(IIntrusionInputDeviceEntity), typeof(IntrusionInputDeviceEntity))]
    public class IntrusionInputDeviceEntity : InputDeviceEntity, IIntrusionInputDeviceEntity
    {
        public IntrusionInputDeviceEntity()
        {}

        public IntrusionInputDeviceEntity(IEntity source) : base(source)
        {}

        #region RELATIONS

        /// <summary>
        /// Gets all the entities that are listed in the alarm source relation.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        /// <param name="query">The query filter to apply to the request. <see cref="IQueryFilter"/></param>
        [FieldValidFlags(8388608)]
        public Task<ObservableCollection<IEntity>> GetAlarmSourcesAsync(IQueryFilter query = null)
        {
            // Reads the "AlarmSources" relation, keyed by the "Id" member of each related item.
            // The null query means no filter is sent. The relation is valid for flag 8388608, the
            // same flag as AlarmState and BypassedState.
            return GetGuidRelationAsync("AlarmSources", "Id", false, query);
        }

        /// <summary>
        /// Gets all the entities that are listed in the cameras relation.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        /// <param name="query">The query filter to apply to the request. <see cref="IQueryFilter"/></param>
        [FieldValidFlags(2)]
        public Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null)
        {
            // Reads the "Cameras" relation, keyed by "Id". It is valid for flag 2, the same flag
            // as the capability and input type fields below.
            return GetGuidRelationAsync("Cameras", "Id", false, query);
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Bypass the hardware input.
        /// </summary>
        /// <param name="token">An optional cancellation token.</param>
        /// <returns>A <see cref="IRestResponse"/> value.</returns>
        public Task<IRestResponse> BypassInputAsync(CancellationToken? token = default)
        {
            // Sends a bodiless POST to the "BypassInput" action. The completion function passes
            // the raw response back unchanged, so the caller must check whether it succeeded.
            // Local fields such as BypassedState are not updated here; reload the entity with flag
            // 8388608 to see the new state.
            return ExecuteRequestTransactionAsync("BypassInput", "POST", body: null, responseHandler: response => Task.FromResult(response), token:token);
        }

        /// <summary>
        /// Unbypass the hardware input.
        /// </summary>
        /// <param name="token">An optional cancellation token.</param>
        /// <returns>A <see cref="IRestResponse"/> value.</returns>
        public Task<IRestResponse> UnbypassInputAsync(CancellationToken? token = default)
        {
            // Mirrors BypassInputAsync with the "UnbypassInput" action. It uses the same
            // raw-response handling and does not update BypassedState locally.
            return ExecuteRequestTransactionAsync("UnbypassInput", "POST", body: null, responseHandler: response => Task.FromResult(response), token:token);
        }
        #endregion

        /// <summary>
        /// Alarm input state of a hardware input.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        [Field(nameof(AlarmState))]
        [FieldValidFlags(8388608)]
        public string AlarmState
        {
            get { return GetField(nameof(AlarmState)); }
            set { SetField(newValue: value, propertyName: nameof(AlarmState)); }
        }

        /// <summary>
        /// Bypassed input state of a hardware input.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        [Field(nameof(BypassedState))]
        [FieldValidFlags(8388608)]
        public string BypassedState
        {
            get { return GetField(nameof(BypassedState)); }
            set { SetField(newValue: value, propertyName: nameof(BypassedState)); }
        }

        /// <summary>
        /// The capabilities of a hardware input device.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(Capabilities))]
        [FieldValidFlags(2)]
        public string Capabilities
        {
            // This property is read-only here; no setter is exposed for Capabilities. It is filled
            // only when flag 2 was requested.
            get { return GetField(nameof(Capabilities)); }
        }

        /// <summary>
        /// The secure state of the hardware input. Can be either input, output, or supervised.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputType))]
        [FieldValidFlags(2)]
        public string InputType
        {
            // InputType is read-only. It is populated under flag 2 together with InputTypeId and
            // InputTypeName.
            get { return GetField(nameof(InputType)); }
        }

        /// <summary>
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeCustomIcon))]
        [FieldValidFlags(2)]
        public Guid InputTypeCustomIcon
        {
            // GetField<Guid> converts the stored value to a Guid.
            get { return GetField<Guid>(nameof(InputTypeCustomIcon)); }
        }

        /// <summary>
        /// The unique ID of the hardware input.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeId))]
        [FieldValidFlags(2)]
        public Guid InputTypeId
        {
            get { return GetField<Guid>(nameof(InputTypeId)); }
        }

        /// <summary>
        /// The name of the hardware input type
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeName))]
        [FieldValidFlags(2)]
        public string InputTypeName
        {
            get { return GetField(nameof(InputTypeName)); }
        }
    }
}
