namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using System;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;

    /// <summary>
    /// Represents an intrusion unit event.
    /// </summary>
    public class IntrusionUnitEvent : TimezoneEvent, IIntrusionUnitEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionUnitEvent" /> class.
        /// </summary>
        public IntrusionUnitEvent()
        {
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // Calls the base so that every field inherited through TimezoneEvent, including
            // SourceTimeZoneId, gets its default before this event adds its own fields.
            base.InitializeAllFields();
        }
    }

    /// <summary>
    /// Represents an intrusion unit input event.
    /// </summary>
    public class IntrusionUnitInputEvent : IntrusionUnitEvent, IIntrusionUnitInputEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionUnitInputEvent" /> class.
        /// </summary>
        public IntrusionUnitInputEvent()
        {
        }

        /// <summary>
        /// Gets the Input property.
        /// </summary>
        [Field("Input")]
        public Guid Input
        {
            // Input is read back as a Guid, so the value stored under "Input" must be convertible
            // to a Guid.
            get => this.GetField<Guid>("Input");
            set => this.SetField(value, "Input");
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // The base runs first so the inherited defaults are set before Input is added. Input
            // defaults to Guid.Empty rather than being left unset.
            base.InitializeAllFields();
            this.SetField("Input", Guid.Empty);
        }
    }
}
