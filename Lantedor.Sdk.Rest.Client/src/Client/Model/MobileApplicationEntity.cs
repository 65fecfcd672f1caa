using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a mobile application entity.
    /// </summary>
    [EntityType(typeof(IMobileApplicationEntity), typeof(MobileApplicationEntity))]
    public class MobileApplicationEntity : ApplicationEntity, IMobileApplicationEntity
    {
        /// <summary>
        /// Altitude of this application.
        /// </summary>
        [Field("Altitude")]
        [FieldValidFlags(FieldFlags.ReadOnly)]
        public double Altitude
        {
            // The key comes from nameof, while the Field attribute above spells the name as a
            // literal. Renaming the property changes this key but not the attribute, so the two
            // must be renamed together.
            get { return GetField<double>(nameof(Altitude)); }
            // No key is passed here, unlike the getter, so this setter's key comes from SetField
            // itself. Keep the getter's name in step with it when renaming.
            set { SetField(value); }
        }

        /// <summary>
        /// Heading of this application.
        /// </summary>
        [Field("Heading")]
        [FieldValidFlags(FieldFlags.ReadOnly)]
        public double Heading
        {
            get { return GetField<double>(nameof(Heading)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Whether or not this mobile application is blacklisted.
        /// </summary>
        [Field("IsBlackListed")]
        [FieldValidFlags(FieldFlags.Static)]
        public bool IsBlackListed
        {
            // The declared type here is bool. Changing it to another type changes how the stored
            // value is read back.
            get { return GetField<bool>(nameof(IsBlackListed)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Latitude in degree.
        /// </summary>
        [Field("Latitude")]
        [FieldValidFlags(FieldFlags.ReadOnly)]
        public double Latitude
        {
            // The value is in degrees, the same as Longitude. Convert it before using it with any
            // API that expects radians.
            get { return GetField<double>(nameof(Latitude)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Longitude in degree.
        /// </summary>
        [Field("Longitude")]
        [FieldValidFlags(FieldFlags.ReadOnly)]
        public double Longitude
        {
            get { return GetField<double>(nameof(Longitude)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Mobile video unit id of the mobile application.
        /// </summary>
        [Field("MobileVideoUnitId")]
        [FieldValidFlags(FieldFlags.Static)]
        public Guid MobileVideoUnitId
        {
            get { return GetField<Guid>(nameof(MobileVideoUnitId)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Current OS of the device.
        /// </summary>
        [Field("OS")]
        [FieldValidFlags(FieldFlags.Static)]
        public string OS
        {
            // This uses the non-generic GetField, unlike the double, bool and Guid properties, so
            // the value is read back as a string.
            get { return GetField(nameof(OS)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Speed in meter/second.
        /// </summary>
        [Field("Speed")]
        [FieldValidFlags(FieldFlags.ReadOnly)]
        public double Speed
        {
            // The value is in metres per second. For example, 10 m/s is 36 km/h.
            get { return GetField<double>(nameof(Speed)); }
            set { SetField(value); }
        }

        /// <summary>
        /// The time zone of the recorded end time of the mobile video.
        /// </summary>
        [Field("TimeZoneId")]
        [FieldValidFlags(FieldFlags.Static)]
        public string TimeZoneId
        {
            // This is read as a plain string, so the identifier is not checked against any time
            // zone database here.
            get { return GetField(nameof(TimeZoneId)); }
            set { SetField(value); }
        }

        /// <summary>
        /// Initializes a new instance of the MobileApplicationEntity class.
        /// </summary>
        public MobileApplicationEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the MobileApplicationEntity class from another IEntity object.
        /// </summary>
        /// <param name="source">The source being copied.</param>
        public MobileApplicationEntity(IEntity source) : base(source)
        {
        }
    }
}
