#pragma warning disable 1591

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    
    /// <summary>
    /// TimezoneEvent class.
    /// </summary>
    public class TimezoneEvent : RoutableEvent, ITimezoneEvent
    {
        /// <summary>
        /// Gets the SourceTimeZoneId property.
        /// </summary>
        [Field("SourceTimeZoneId")]
        public string SourceTimeZoneId
        {
            // The time-zone id is kept as a plain string.
            get => GetField("SourceTimeZoneId");
            set => SetField(value, "SourceTimeZoneId");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimezoneEvent" /> class.
        /// </summary>
        public TimezoneEvent()
            : base() { }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // The base runs before SourceTimeZoneId is set, so every time-zone event starts with
            // an empty id rather than null.
            base.InitializeAllFields();
            SetField("SourceTimeZoneId", string.Empty);
        }
    }
}
