using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute maps IOutputDeviceEntity to this class. TriggerOutputAsync is the only
    /// command; OutputState needs flag 1024.
    /// </summary>
    [EntityType(typeof(IOutputDeviceEntity), typeof(OutputDeviceEntity))]
    public class OutputDeviceEntity : DeviceEntity, IOutputDeviceEntity
    {
        public OutputDeviceEntity()
        {}

        public OutputDeviceEntity(IEntity source) : base(source)
        {}



        #region METHODS
        /// <summary>
        /// Triggers an output
        /// </summary>
        /// <param name="outputBehaviorId">We need to select the output behavior.</param>
        /// <param name="token">An optional cancellation token.</param>
        /// <returns>A <see cref="IRestResponse"/> value.</returns>
        public Task<IRestResponse> TriggerOutputAsync(Guid outputBehaviorId, CancellationToken? token = default)
        {
            // The request body is built as a field object with a single OutputBehaviorId member.
            // It is then serialized to JSON for the POST.
            var body = new FieldObject();
            body.SetField("OutputBehaviorId", outputBehaviorId);
            // The cast to JContainer assumes ToJson(false) yields an object or an array. The raw
            // response is returned unchanged, and OutputState is not refreshed.
            return ExecuteRequestTransactionAsync("TriggerOutput", "POST", responseHandler: response => Task.FromResult(response), body: body.ToJson(false), token:token);
        }
        #endregion

        /// <summary>
        /// Gets or sets The hardware unit's output state.
        /// <para>Valid for flags: 1024. </para>
        /// </summary>
        [Field(nameof(OutputState))]
        [FieldValidFlags(1024)]
        public string OutputState
        {
            get { return GetField(nameof(OutputState)); }
            set { SetField(newValue: value, propertyName: nameof(OutputState)); }
        }

    }
}
