using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An intrusion input: a plain input plus intrusion commands and alarm and bypass fields.
    /// </summary>
    public interface IIntrusionInputDeviceEntity : IInputDeviceEntity
    {
        /// <summary>
        /// Gets all the entities that are listed in the alarm source relation.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        /// <param name="query">The query filter to apply to the request. <see cref="IQueryFilter"/></param>
        [FieldValidFlags(8388608)]
        Task<ObservableCollection<IEntity>> GetAlarmSourcesAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets all the entities that are listed in the cameras relation.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        /// <param name="query">The query filter to apply to the request. <see cref="IQueryFilter"/></param>
        [FieldValidFlags(2)]
        Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null);

        /// <summary>
        /// Bypass the hardware input.
        /// </summary>
        /// <param name="token">An optional cancellation token.</param>
        /// <returns>A <see cref="IRestResponse"/> value.</returns>
        Task<IRestResponse> BypassInputAsync(CancellationToken? token = default);

        /// <summary>
        /// Unbypass the hardware input.
        /// </summary>
        /// <param name="token">An optional cancellation token.</param>
        /// <returns>A <see cref="IRestResponse"/> value.</returns>
        Task<IRestResponse> UnbypassInputAsync(CancellationToken? token = default);

        /// <summary>
        /// Alarm input state of a hardware input.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        [Field(nameof(AlarmState))]
        [FieldValidFlags(8388608)]
        string AlarmState { get; set; }

        /// <summary>
        /// Bypassed input state of a hardware input.
        /// <para>Valid for flags: 8388608. </para>
        /// </summary>
        [Field(nameof(BypassedState))]
        [FieldValidFlags(8388608)]
        string BypassedState { get; set; }

        /// <summary>
        /// The capabilities of a hardware input device.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(Capabilities))]
        [FieldValidFlags(2)]
        string Capabilities { get; }

        /// <summary>
        /// The secure state of the hardware input. Can be either input, output, or supervised.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputType))]
        [FieldValidFlags(2)]
        string InputType { get; }

        /// <summary>
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeCustomIcon))]
        [FieldValidFlags(2)]
        Guid InputTypeCustomIcon { get; }

        /// <summary>
        /// The unique ID of the hardware input.
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeId))]
        [FieldValidFlags(2)]
        Guid InputTypeId { get; }

        /// <summary>
        /// The name of the hardware input type
        /// <para>Valid for flags: 2. </para>
        /// </summary>
        [Field(nameof(InputTypeName))]
        [FieldValidFlags(2)]
        string InputTypeName { get; }
    }
}
