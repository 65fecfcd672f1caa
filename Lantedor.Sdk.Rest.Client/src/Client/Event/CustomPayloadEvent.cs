/*
 * Wraps a custom event carrying an integer id and a text message, built on TimezoneEvent rather
 * than the RoutableEvent base the correlation events use. It is registered under the event name
 * CustomEvent, not its class name.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    /// <summary>
    /// Custom event.
    /// This class is used to wrap custom events.
    /// </summary>
    [Event("CustomEvent")]
    public class CustomPayloadEvent 
        : TimezoneEvent
        , ICustomPayloadEvent
    {
        #region Methods

        public CustomPayloadEvent()
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override void InitializeAllFields()
        {
            // Base runs first so the inherited fields exist before the two custom fields are
            // added.
            base.InitializeAllFields();

            // Defaults are 0 for the id and an empty string for the message.
            SetField("CustomEventId", 0);
            SetField("Message", "");
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        [Field("CustomEventId")]
        public int CustomEventId
        {
            get 
            { 
                return GetField<int>(); 
            }
            set 
            { 
                SetField(value); 
            }
        }

        /// <inheritdoc />
        [Field("Message")]
        public string Message
        {
            get 
            { 
                return GetField(); 
            }
            set 
            { 
                SetField(value); 
            }
        }
        #endregion
    }
}
