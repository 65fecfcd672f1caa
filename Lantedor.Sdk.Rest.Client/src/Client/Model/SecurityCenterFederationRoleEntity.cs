using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers this class as the concrete type created for ISecurityCenterFederationRoleEntity,
    /// so responses for that interface materialize as this class.
    /// </summary>
    [EntityType(typeof(ISecurityCenterFederationRoleEntity), typeof(SecurityCenterFederationRoleEntity))]
    public class SecurityCenterFederationRoleEntity : FederationBaseRoleEntity, ISecurityCenterFederationRoleEntity
    {
        #region Fields
        /// <summary>
        /// Gets or sets the default stream usage
        /// </summary>
        [Field("DefaultStreamUsage")]
        public string DefaultStreamUsage
        {
            // Reads through the field store keyed by the same name as the Field attribute; the two
            // strings must stay identical or the property reads a different key.
            get { return GetField<string>("DefaultStreamUsage"); }
            set { SetField(value, "DefaultStreamUsage"); }
        }

        /// <summary>
        /// Gets or sets whether alarms are federated
        /// </summary>
        [Field("FederateAlarms")]
        public bool FederateAlarms
        {
            get { return GetField<bool>("FederateAlarms"); }
            set { SetField(value, "FederateAlarms"); }
        }

        /// <summary>
        /// Gets or sets whether directory reports are forwarded
        /// </summary>
        [Field("ForwardDirectoryReports")]
        public bool ForwardDirectoryReports
        {
            get { return GetField<bool>("ForwardDirectoryReports"); }
            set { SetField(value, "ForwardDirectoryReports"); }
        }

        /// <summary>
        /// Gets or sets the resiliency timeout in milliseconds
        /// </summary>
        [Field("ResiliencyTimeoutInMilliseconds")]
        public int ResiliencyTimeoutInMilliseconds
        {
            // Unit is milliseconds as sent on the wire; callers working in seconds must multiply
            // by 1000, e.g. 30 s is 30000.
            get { return GetField<int>("ResiliencyTimeoutInMilliseconds"); }
            set { SetField(value, "ResiliencyTimeoutInMilliseconds"); }
        }

        /// <summary>
        /// Gets the root area Id
        /// </summary>
        [Field("RootAreaId")]
        public global::System.Guid RootAreaId
        {
            // No setter, so this value only arrives from the server and is never written back
            // through this property.
            get { return GetField<global::System.Guid>("RootAreaId"); }
        }

        /// <summary>
        /// Gets or sets whether to use a resilient connection
        /// </summary>
        [Field("UseResilientConnection")]
        public bool UseResilientConnection
        {
            get { return GetField<bool>("UseResilientConnection"); }
            set { SetField(value, "UseResilientConnection"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new SecurityCenterFederationRoleEntity
        /// </summary>
        public SecurityCenterFederationRoleEntity()
            : base() { }

        /// <summary>
        /// Copy a new SecurityCenterFederationRoleEntity from an IEntity
        /// </summary>
        /// <param name="source">The entity to copy</param>
        public SecurityCenterFederationRoleEntity(IEntity source)
            : base(source) { }
        #endregion

        #region Methods

        /// <summary>
        /// Asynchronously Get Events
        /// </summary>
        /// <returns>task that contains an ObservableCollection of IFederationEvent</returns>
        public System.Threading.Tasks.Task<ObservableCollection<IFederationEvent>> GetEventsAsync()
        {
            // Loads the "Events" relation as FederationEvent objects keyed by "Id"; the two flags
            // are passed as true here, unlike the settings relation on the web client role.
            return GetFieldObjectRelationAsync<FederationEvent, IFederationEvent>("Events", "Id", true, true);
        }
        #endregion

        /// <summary>
        /// One federated event entry, exposed as IFederationEvent, with an identifier and an on/off
        /// flag.
        /// </summary>
        public class FederationEvent: Helpers.FieldObject, IFederationEvent
        {
            #region Fields
            /// <summary>
            /// Identifies the identifier of the event.
            /// </summary>
            [Field("Id")]
            public string Id
            {
                get { return GetField<string>("Id"); }
                set { SetField(value, "Id"); }
            }

            /// <summary>
            /// Gets or sets whether the event is federated
            /// </summary>
            [Field("Enabled")]
            public bool Enabled
            {
                get { return GetField<bool>("Enabled"); }
                set { SetField(value, "Enabled"); }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Gives every field a value before any data is loaded, so reads of a new event return
            /// an empty Id and false instead of a missing field.
            /// </summary>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                // Field name comes first here, the reverse of the property setters, which pass the
                // value first.
                SetField("Id", "");
                SetField("Enabled", false);
            }
            #endregion
        }
    }
}
