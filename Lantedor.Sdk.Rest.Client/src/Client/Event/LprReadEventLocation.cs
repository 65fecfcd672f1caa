namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    /// <summary>
    /// Represents a license plate recognition event.
    /// </summary>
    public partial class LprReadEvent
    {
        /// <summary>
        /// Location class used to create Location object within the overall LprReadEvent object.
        /// </summary>
        public class Location : FieldObject, ILocation
        {
            /// <summary>
            /// Gets the Address property.
            /// </summary>
            [Field("Address")]
            public string Address
            {
                // Location is a FieldObject of its own, so its fields are kept apart from those of
                // the read that contains it.
                get => this.GetField("Address");
                set => this.SetField(value, "Address");
            }

            /// <summary>
            /// Gets the Altitude property.
            /// </summary>
            [Field("Altitude")]
            public double Altitude
            {
                // Altitude, Latitude and Longitude are all doubles and read back with the typed
                // GetField.
                get => this.GetField<double>("Altitude");
                set => this.SetField(value, "Altitude");
            }

            /// <summary>
            /// Gets the Latitude property.
            /// </summary>
            [Field("Latitude")]
            public double Latitude
            {
                get => this.GetField<double>("Latitude");
                set => this.SetField(value, "Latitude");
            }

            /// <summary>
            /// Gets the Longitude property.
            /// </summary>
            [Field("Longitude")]
            public double Longitude
            {
                get => this.GetField<double>("Longitude");
                set => this.SetField(value, "Longitude");
            }

            /// <summary>
            /// Initializes all the fields in the Location object.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Unlike the event classes, this method calls no base, so only these four fields
                // are set. The address defaults to empty and all three coordinates default to 0.0.
                this.SetField("Address", string.Empty);
                this.SetField("Altitude", 0.0);
                this.SetField("Latitude", 0.0);
                this.SetField("Longitude", 0.0);
            }
        }
    }
}
