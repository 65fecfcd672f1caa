using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// Base class typically used by the implementation of the leaflet map
    /// to transfer map object data to the JS instance.
    /// </summary>
    public abstract class LeafletMapObjectMarkerDataBase
    {
        /// <summary>
        /// Parameterless constructor for callers that fill the properties themselves.
        /// </summary>
        public LeafletMapObjectMarkerDataBase() { }
        public LeafletMapObjectMarkerDataBase(IMapObject mapObject)
        {
            // Name always starts empty and is left for derived types or callers to set.
            Id = mapObject.GuidValue.ToString();
            Name = string.Empty;
            Link = mapObject.Link.ToString();
            Latitude = mapObject.Latitude;
            Longitude = mapObject.Longitude;
            Rotation = mapObject.Rotation;
            Type = mapObject.Type.ToString();
            // Only objects with a non-blank link become selectable. Otherwise Selectable stays
            // false.
            if (!string.IsNullOrWhiteSpace(Link)) Selectable = true;
        }

        public string Id { get; set; }

        public double Latitude { get; set; }

        public string Link { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public double Rotation { get; set; }

        public string Type { get; set; }
        public bool Selectable { get; set; }
    }
}
