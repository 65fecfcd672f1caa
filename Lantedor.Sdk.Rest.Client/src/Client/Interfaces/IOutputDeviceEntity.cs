using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an output device entity.
    /// </summary>
    public interface IOutputDeviceEntity : IDeviceEntity
    {
        /// <summary>
        /// Gets or sets the <see cref="OutputState"/> of the output device.
        /// </summary>
        /// <value>The output state.</value>
        [Field(nameof(OutputState))]
        [FieldValidFlags(1024u)]
        string? OutputState { get; set; }

        /// <summary>
        /// Triggers the output asynchronously.
        /// </summary>
        /// <remarks>
        /// If the trigger is successful, it outputs a response containing a message with a RestStatus value accessible from "TriggerOutputRestResponse.Status".
        /// </remarks>
        Task<IRestResponse> TriggerOutputAsync(System.Guid outputBehaviorId, CancellationToken? token = default);
    }
}
