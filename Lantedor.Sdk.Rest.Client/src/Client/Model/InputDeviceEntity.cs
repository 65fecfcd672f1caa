/*
 * Models an input device as a DeviceEntity subtype that adds one string field, InputState, stored
 * under its own property name. The EntityType attribute pairs the class with IInputDeviceEntity.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType(typeof(IInputDeviceEntity), typeof(InputDeviceEntity))]
    public class InputDeviceEntity : DeviceEntity, IInputDeviceEntity
    {
        public InputDeviceEntity()
        {}

        /// <summary>
        /// Passes an existing entity to the DeviceEntity constructor so that it can be handled as
        /// an input device.
        /// </summary>
        public InputDeviceEntity(IEntity source) : base(source)
        {}



        /// <summary>
        /// Input state of a hardware input.
        /// <para>Valid for flags: 1024. </para>
        /// </summary>
        [Field(nameof(InputState))]
        [FieldValidFlags(1024)]
        public string InputState
        {
            get { return GetField(nameof(InputState)); }
            // The arguments are named, so their order does not matter; the field key matches the
            // one the getter reads.
            set { SetField(newValue: value, propertyName: nameof(InputState)); }
        }

    }
}
