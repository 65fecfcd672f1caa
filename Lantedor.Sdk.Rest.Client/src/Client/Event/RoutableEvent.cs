#pragma warning disable 1591

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    
    /// <summary>
    /// RoutableEvent class.
    /// </summary>
    public class RoutableEvent : EventBase, IRoutableEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutableEvent" /> class.
        /// </summary>
        public RoutableEvent()
            : base() { }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // This adds no fields of its own. It only passes initialisation on to EventBase, so
            // subclasses can build on one shared chain.
            base.InitializeAllFields();
        }
    }
}
