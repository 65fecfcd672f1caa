using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{

    /// <summary>
    /// This class is used to wrap all IntrusionArea events.
    /// </summary>
    public class IntrusionAreaEvent 
        : TimezoneEvent
        , IIntrusionAreaEvent
    {
        #region Methods

        /// <summary>
        /// Adds no fields of its own; it groups intrusion area events under IIntrusionAreaEvent.
        /// </summary>
        public IntrusionAreaEvent()
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override void InitializeAllFields()
        {
            // Only the TimezoneEvent defaults are set; subclasses add their own fields after this
            // call.
            base.InitializeAllFields();
        }
        #endregion

    }
}
