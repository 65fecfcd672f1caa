using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access LPR units.
    /// </summary>
    [EntityType("LprUnits", typeof(ILprUnitEntity), typeof(LprUnitEntity))]
    public class LprUnitEntity : UnitEntity, ILprUnitEntity
    {
        #region Properties
        /// <summary>
        /// The extended info of the LPR unit.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("ExtendedInfo")]
        public string ExtendedInfo
        {
            // Both unit fields here are read-only and are filled only from server data.
            get { return GetField("ExtendedInfo"); }
        }

        /// <summary>
        /// The LPR unit type.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("LprUnitType")]
        public string LprUnitType
        {
            get { return GetField("LprUnitType"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="LprUnitEntity"/> class.
        /// </summary>
        public LprUnitEntity() : base("LprUnits") { }

        /// <summary>
        /// Creates a new instance of the <see cref="LprUnitEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public LprUnitEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the connection info.
        /// </summary>
        /// <returns> <see cref="IConnectionInfo"/></returns>
        public Task<IConnectionInfo> GetConnectionInfoAsync()
        {
            // The false flag goes straight to GetDataRelationAsync; the reply is mapped onto
            // ConnectionInfo and returned as IConnectionInfo.
            return GetDataRelationAsync<ConnectionInfo, IConnectionInfo>("ConnectionInfo", false);
        }

        #endregion

        #region Subclass
        /// <summary>
        /// Subclass of Lpr unit Entity (Field Object).
        /// </summary>
        public class ConnectionInfo : FieldObject, IConnectionInfo
        {
            #region Properties
            /// <summary>
            /// The serialized configuration information for the device.
            /// </summary>
            [Field("ConfigurationInfo")]
            public string ConfigurationInfo
            {
                get { return GetField("ConfigurationInfo"); }
                set { SetField(value, "ConfigurationInfo"); }
            }

            /// <summary>
            /// Connection scheme field.
            /// Can either "Direct" or "Inverted".
            /// </summary>
            [Field("ConnectionScheme")]
            public string ConnectionScheme
            {
                // The summary lists "Direct" and "Inverted", but the setter accepts any string,
                // including the empty string InitializeAllFields sets.
                get { return GetField("ConnectionScheme"); }
                set { SetField(value, "ConnectionScheme"); }
            }

            /// <summary>
            /// A version number used by the device for data compatibility.
            /// </summary>
            [Field("Version")]
            public byte Version
            {
                // The value is a byte, so versions are limited to 0 to 255; 0 is also the default
                // set by InitializeAllFields.
                get { return GetField<byte>("Version"); }
                set { SetField(value, "Version"); }
            }
            #endregion

            #region Abstract Methods
            /// <summary>
            /// Initializes all the field to default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("ConfigurationInfo", "");
                SetField("ConnectionScheme", "");
                // The cast to byte keeps the stored value the same type that GetField<byte> reads
                // back, instead of a boxed int.
                SetField("Version", (byte)0);
            }
            #endregion
        }
        #endregion
    }
}
