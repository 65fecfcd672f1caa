using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers this class as the concrete type created for IWebClientRoleEntity.
    /// </summary>
    [EntityType(typeof(IWebClientRoleEntity), typeof(WebClientRoleEntity))]
    public class WebClientRoleEntity : PluginRoleEntity, IWebClientRoleEntity
    {
        #region Fields
        /// <summary>
        /// Folder where the web client mobile exports will be saved when downloaded
        /// </summary>
        [Field("ExportFolder")]
        public string ExportFolder
        {
            get { return GetField<string>("ExportFolder"); }
            set { SetField(value, "ExportFolder"); }
        }

        /// <summary>
        /// Gets or sets the port for HTTP
        /// </summary>
        [Field("HttpPort")]
        public int HttpPort
        {
            // Only meaningful when UseDefaultWebServerPort is false; otherwise the server assigns
            // the ports.
            get { return GetField<int>("HttpPort"); }
            set { SetField(value, "HttpPort"); }
        }

        /// <summary>
        /// Gets or sets the port for HTTPS
        /// </summary>
        [Field("HttpsPort")]
        public int HttpsPort
        {
            get { return GetField<int>("HttpsPort"); }
            set { SetField(value, "HttpsPort"); }
        }

        /// <summary>
        /// Gets or sets if server automatically assigned web server port(s) are used
        /// </summary>
        [Field("UseDefaultWebServerPort")]
        public bool UseDefaultWebServerPort
        {
            // When true, the server chooses the port(s) and HttpPort and HttpsPort are not the
            // ports used.
            get { return GetField<bool>("UseDefaultWebServerPort"); }
            set { SetField(value, "UseDefaultWebServerPort"); }
        }

        /// <summary>
        /// Determines whether or not the web client's session should expire
        /// </summary>
        [Field("UseInfiniteSessions")]
        public bool UseInfiniteSessions
        {
            // True means sessions of the web client do not expire.
            get { return GetField<bool>("UseInfiniteSessions"); }
            set { SetField(value, "UseInfiniteSessions"); }
        }

        /// <summary>
        /// Gets or sets the web server address
        /// </summary>
        [Field("WebAddress")]
        public string WebAddress
        {
            get { return GetField<string>("WebAddress"); }
            set { SetField(value, "WebAddress"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new WebClientRoleEntity
        /// </summary>
        public WebClientRoleEntity()
            : base() { }

        /// <summary>
        /// Copy a new WebClientRoleEntity from an IEntity
        /// </summary>
        /// <param name="source">The entity to copy</param>
        public WebClientRoleEntity(IEntity source)
            : base(source) { }
        #endregion

        #region Methods
        /// <summary>
        /// Get the settings
        /// </summary>
        /// <returns>An ObservableCollection of ISetting</returns>
        public System.Threading.Tasks.Task<ObservableCollection<ISetting>> GetSettingsAsync()
        {
            // Loads the "Settings" relation as Setting objects keyed by "Id"; the first flag is
            // false here, whereas the federation events relation passes true.
            return GetFieldObjectRelationAsync<Setting, ISetting>("Settings", "Id", false, true);
        }
        #endregion

        /// <summary>
        /// One key/value pair from the configured web client settings, exposed as ISetting.
        /// </summary>
        public class Setting: FieldObject, ISetting
        {
            #region Fields
            /// <summary>
            /// Gets or sets the key to search for in the configured web client settings
            /// </summary>
            [Field("Key")]
            public string Key
            {
                get { return GetField<string>("Key"); }
                set { SetField(value, "Key"); }
            }

            /// <summary>
            /// Gets or sets the value associated with the key
            /// </summary>
            [Field("Value")]
            public string Value
            {
                get { return GetField<string>("Value"); }
                set { SetField(value, "Value"); }
            }
            #endregion

            /// <summary>
            /// Seeds Key and Value with empty strings so a fresh Setting never reads back a missing
            /// field.
            /// </summary>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Key", "");
                SetField("Value", "");
            }
        }
    }
}
