namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using System;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;

    /// <summary>
    /// Represents a license plate recognition hit event.
    /// </summary>
    [Event("LprHit")]
    public class LprHitEvent : TimezoneEvent, ILprHitEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LprHitEvent" /> class.
        /// </summary>
        public LprHitEvent()
        {
        }

        /// <summary>
        /// Gets the AttributesXml property.
        /// </summary>
        [Field("AttributesXml")]
        public string AttributesXml
        {
            // The field key matches the name in the Field attribute, so the JSON name and the
            // stored name stay the same.
            get => this.GetField("AttributesXml");
            set => this.SetField(value, "AttributesXml");
        }

        /// <summary>
        /// Gets the DefaultColor property.
        /// </summary>
        [Field("DefaultColor")]
        public string DefaultColor
        {
            get => this.GetField("DefaultColor");
            set => this.SetField(value, "DefaultColor");
        }

        /// <summary>
        /// Gets the HitType property.
        /// </summary>
        [Field("HitType")]
        public string HitType
        {
            get => this.GetField("HitType");
            set => this.SetField(value, "HitType");
        }

        /// <summary>
        /// Gets the Id property.
        /// </summary>
        [Field("Id")]
        public Guid Id
        {
            get => this.GetField<Guid>("Id");
            set => this.SetField(value, "Id");
        }

        /// <summary>
        /// Gets the IsProtected property.
        /// </summary>
        [Field("IsProtected")]
        public bool IsProtected
        {
            get => this.GetField<bool>("IsProtected");
            set => this.SetField(value, "IsProtected");
        }

        /// <summary>
        /// Gets the IsRealTime property.
        /// </summary>
        [Field("IsRealTime")]
        public bool IsRealTime
        {
            get => this.GetField<bool>("IsRealTime");
            set => this.SetField(value, "IsRealTime");
        }

        /// <summary>
        /// Gets the license plate recognition rule (Guid.Empty if not available).
        /// </summary>
        [Field("LprRuleId")]
        public Guid LprRuleId
        {
            get => this.GetField<Guid>("LprRuleId");
            set => this.SetField(value, "LprRuleId");
        }

        /// <summary>
        /// Gets the Read1 property.
        /// </summary>
        [Field("Read1")]
        public ILprReadEvent Read1
        {
            // Read1 is read back as the concrete LprReadEvent and exposed through ILprReadEvent.
            // The stored object must therefore be shaped like an LprReadEvent.
            get => this.GetFieldObject<LprReadEvent, ILprReadEvent>("Read1");
            set => this.SetFieldObject(value, "Read1");
        }

        /// <summary>
        /// Gets the Read2 property.
        /// </summary>
        [Field("Read2")]
        public ILprReadEvent Read2
        {
            // Read2 follows the same rule as Read1 and is stored and read under its own "Read2"
            // key.
            get => this.GetFieldObject<LprReadEvent, ILprReadEvent>("Read2");
            set => this.SetFieldObject(value, "Read2");
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // The base defaults are set first, then each field of this event. Strings default to
            // empty, Guids to Guid.Empty and flags to false, so a fresh hit event never carries
            // null for these.
            base.InitializeAllFields();
            this.SetField("AttributesXml", String.Empty);
            this.SetField("DefaultColor", String.Empty);
            this.SetField("HitType", String.Empty);
            this.SetField("Id", Guid.Empty);
            this.SetField("IsProtected", false);
            this.SetField("IsRealTime", false);
            this.SetField("LprRuleId", Guid.Empty);

            {
                // Each read gets its own LprReadEvent, fully initialised, so Read1 starts with
                // defaults instead of being absent. The separate block keeps this "field" variable
                // apart from the one used for Read2.
                var field = new LprReadEvent();
                field.InitializeAllFields();
                this.SetFieldObject("Read1", field);
            }

            {
                // Read2 gets a separate instance, so changing one read's defaults never affects
                // the other.
                var field = new LprReadEvent();
                field.InitializeAllFields();
                this.SetFieldObject("Read2", field);
            }
        }
    }
}
