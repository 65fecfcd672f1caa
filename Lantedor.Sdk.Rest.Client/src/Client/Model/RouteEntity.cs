using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Unlike the role entities, this registration also names the "Routes" entity type, the same
    /// string the default constructor passes to the base.
    /// </summary>
    [EntityType(@"Routes", typeof(IRouteEntity), typeof(RouteEntity))]
    public class RouteEntity : Entity, IRouteEntity
    {
        #region Fields
        /// <summary>
        /// Gets the transports that have been detected from endpoint 1 to endpoint 2.
        /// </summary>
        [Field("DetectedTransportsFrom1To2")]
        [FieldValidFlags(1024u)]
        public string DetectedTransportsFrom1To2
        {
            // Read-only and requested under valid flag 1024, a different field group from the
            // editable route settings, which use flag 2.
            get { return GetField<string>("DetectedTransportsFrom1To2"); }
        }

        /// <summary>
        /// Gets the transports that have been detected from endpoint 2 to endpoint 1.
        /// </summary>
        [Field("DetectedTransportsFrom2To1")]
        [FieldValidFlags(1024u)]
        public string DetectedTransportsFrom2To1
        {
            get { return GetField<string>("DetectedTransportsFrom2To1"); }
        }

        /// <summary>
        /// Gets the route's first endpoint.
        /// </summary>
        [Field("EndPoint1")]
        [FieldValidFlags(2u)]
        public global::System.Guid EndPoint1
        {
            // The "1" in the direction-specific fields refers to this endpoint, for example
            // DetectedTransportsFrom1To2 and UsePrivateAddressFrom1To2.
            get { return GetField<global::System.Guid>("EndPoint1"); }
            set { SetField(value, "EndPoint1"); }
        }

        /// <summary>
        /// Gets the route's second endpoint.
        /// </summary>
        [Field("EndPoint2")]
        [FieldValidFlags(2u)]
        public global::System.Guid EndPoint2
        {
            // The "2" in the direction-specific fields refers to this endpoint, for example
            // DetectedTransportsFrom2To1.
            get { return GetField<global::System.Guid>("EndPoint2"); }
            set { SetField(value, "EndPoint2"); }
        }

        /// <summary>
        /// Gets or sets the list of transports supported on this route.
        /// </summary>
        [Field("SupportedTransports")]
        [FieldValidFlags(2u)]
        public string SupportedTransports
        {
            // Held as a single string rather than a list; its format is whatever the server sends.
            get { return GetField<string>("SupportedTransports"); }
            set { SetField(value, "SupportedTransports"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the route uses the private IP address on endpoint 1 or not.
        /// </summary>
        [Field("UsePrivateAddressFrom1To2")]
        [FieldValidFlags(2u)]
        public bool UsePrivateAddressFrom1To2
        {
            // Each direction has its own private-address flag, so setting one leaves the other
            // direction unchanged.
            get { return GetField<bool>("UsePrivateAddressFrom1To2"); }
            set { SetField(value, "UsePrivateAddressFrom1To2"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the route uses the private IP address on endpoint 2 or not.
        /// </summary>
        [Field("UsePrivateAddressFrom2To1")]
        [FieldValidFlags(2u)]
        public bool UsePrivateAddressFrom2To1
        {
            get { return GetField<bool>("UsePrivateAddressFrom2To1"); }
            set { SetField(value, "UsePrivateAddressFrom2To1"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new RouteEntity
        /// </summary>
        public RouteEntity()
            : base("Routes")
        {}

        /// <summary>
        /// Copy a new RouteEntity from an IEntity
        /// </summary>
        /// <param name="source">The entity to copy</param>
        public RouteEntity(IEntity source)
            : base(source)
        {}
        #endregion
    }
}
