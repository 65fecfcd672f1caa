using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An input device entity; InputState is only meaningful when the entity was read with its runtime flag.
    /// </summary>
    public interface IInputDeviceEntity : IDeviceEntity
    {
        /// <summary>
        /// Input state of a hardware input.
        /// <para>Valid for flags: 1024. </para>
        /// </summary>
        [Field(nameof(InputState))]
        [FieldValidFlags(1024)]
        string InputState { get; set; }
    }
}
