#pragma warning disable 1591

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    
    /// <summary>
    /// UserEvent class.
    /// </summary>
    public class UserEvent : RoutableEvent, IUserEvent
    {
        /// <summary>
        /// Gets the UserDescriptor property.
        /// </summary>
        [Field("UserDescriptor")]
        public string UserDescriptor
        {
            // The user descriptor is kept as a plain string field on a routable event.
            get => GetField("UserDescriptor");
            set => SetField(value, "UserDescriptor");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserEvent" /> class.
        /// </summary>
        public UserEvent()
            : base() { }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // The base defaults are set first, then UserDescriptor defaults to an empty string
            // rather than null.
            base.InitializeAllFields();
            SetField("UserDescriptor", string.Empty);
        }
    }
}
