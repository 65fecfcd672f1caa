namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using System;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    /// <summary>
    /// Represents a license plate recognition event.
    /// </summary>
    [Event("LprRead")]
    public partial class LprReadEvent : TimezoneEvent, ILprReadEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LprReadEvent" /> class.
        /// </summary>
        public LprReadEvent()
        {
        }

        /// <summary>
        /// Gets the AttributesXml property.
        /// </summary>
        [Field("AttributesXml")]
        public string AttributesXml
        {
            // All string fields on this event use the untyped GetField, while the Guid, bool and
            // double fields use the typed overload with a matching type.
            get => this.GetField("AttributesXml");
            set => this.SetField(value, "AttributesXml");
        }

        /// <summary>
        /// Gets the ContextThumbnailImage property.
        /// </summary>
        [Field("ContextThumbnailImage")]
        public string ContextThumbnailImage
        {
            get => this.GetField("ContextThumbnailImage");
            set => this.SetField(value, "ContextThumbnailImage");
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
        /// Gets the DeviceId property.
        /// </summary>
        [Field("DeviceId")]
        public Guid DeviceId
        {
            get => this.GetField<Guid>("DeviceId");
            set => this.SetField(value, "DeviceId");
        }

        /// <summary>
        /// Gets the EditedRead property.
        /// </summary>
        [Field("EditedRead")]
        public bool EditedRead
        {
            get => this.GetField<bool>("EditedRead");
            set => this.SetField(value, "EditedRead");
        }

        /// <summary>
        /// Gets the Heading property.
        /// </summary>
        [Field("Heading")]
        public double Heading
        {
            // Heading is stored as a double and defaults to 0.0 when the fields are initialised.
            get => this.GetField<double>("Heading");
            set => this.SetField(value, "Heading");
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
        /// Gets the IsHit property.
        /// </summary>
        [Field("IsHit")]
        public bool IsHit
        {
            get => this.GetField<bool>("IsHit");
            set => this.SetField(value, "IsHit");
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
        /// Gets the Location property.
        /// </summary>
        [Field("Location")]
        public ILocation LocationValue
        {
            // The value is read back as the nested LprReadEvent.Location type and exposed as
            // ILocation.
            get => this.GetFieldObject<Location, ILocation>("Location");
            set => this.SetFieldObject(value, "LocationValue");
        }

        /// <summary>
        /// Gets the LprThumbnailImage property.
        /// </summary>
        [Field("LprThumbnailImage")]
        public string LprThumbnailImage
        {
            get => this.GetField("LprThumbnailImage");
            set => this.SetField(value, "LprThumbnailImage");
        }

        /// <summary>
        /// Gets the ManualRead property.
        /// </summary>
        [Field("ManualRead")]
        public bool ManualRead
        {
            get => this.GetField<bool>("ManualRead");
            set => this.SetField(value, "ManualRead");
        }

        /// <summary>
        /// Gets the PatrollerId property.
        /// </summary>
        [Field("PatrollerId")]
        public Guid PatrollerId
        {
            get => this.GetField<Guid>("PatrollerId");
            set => this.SetField(value, "PatrollerId");
        }

        /// <summary>
        /// Gets the Plate property.
        /// </summary>
        [Field("Plate")]
        public string Plate
        {
            get => this.GetField("Plate");
            set => this.SetField(value, "Plate");
        }

        /// <summary>
        /// Gets the PlateState property.
        /// </summary>
        [Field("PlateState")]
        public string PlateState
        {
            get => this.GetField("PlateState");
            set => this.SetField(value, "PlateState");
        }

        /// <summary>
        /// Gets the Speed property.
        /// </summary>
        [Field("Speed")]
        public double Speed
        {
            // Speed is a double and defaults to 0.0, so an initialised read always has a numeric
            // speed.
            get => this.GetField<double>("Speed");
            set => this.SetField(value, "Speed");
        }

        /// <summary>
        /// Gets the UnitId property.
        /// </summary>
        [Field("UnitId")]
        public Guid UnitId
        {
            get => this.GetField<Guid>("UnitId");
            set => this.SetField(value, "UnitId");
        }

        /// <summary>
        /// Gets the VehicleMake property.
        /// </summary>
        [Field("VehicleMake")]
        public string VehicleMake
        {
            get => this.GetField("VehicleMake");
            set => this.SetField(value, "VehicleMake");
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // The base defaults, including SourceTimeZoneId, are set first. After that every field
            // of a plate read gets a non-null default: empty strings, Guid.Empty, false or 0.0.
            base.InitializeAllFields();
            this.SetField("AttributesXml", String.Empty);
            this.SetField("ContextThumbnailImage", String.Empty);
            this.SetField("DefaultColor", String.Empty);
            this.SetField("DeviceId", Guid.Empty);
            this.SetField("EditedRead", false);
            this.SetField("Heading", 0.0);
            this.SetField("Id", Guid.Empty);
            this.SetField("IsHit", false);
            this.SetField("IsProtected", false);
            this.SetField("IsRealTime", false);

            {
                // The location is a nested object, not a scalar. It is created and initialised
                // here so that its address and coordinates start from defaults instead of being
                // missing.
                var field = new Location();
                field.InitializeAllFields();
                this.SetFieldObject("Location", field);
            }

            // The remaining scalar defaults follow the location in the same order in which the
            // properties are declared.
            this.SetField("LprThumbnailImage", String.Empty);
            this.SetField("ManualRead", false);
            this.SetField("PatrollerId", Guid.Empty);
            this.SetField("Plate", String.Empty);
            this.SetField("PlateState", String.Empty);
            this.SetField("Speed", 0.0);
            this.SetField("UnitId", Guid.Empty);
            this.SetField("VehicleMake", String.Empty);
        }
    }
}
