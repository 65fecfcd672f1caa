using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Mobile.Correlation.Components.Widgets.ViewModels
{
    /// <summary>
    /// Mirror of the class in Incidents plugin.
    /// </summary>
    [XmlRoot(ElementName = "Incident"), Serializable]
    public sealed class XmlIncident
    {
        /// <summary>
        /// The list of entities to be able to load when launching the incident.
        /// </summary>
        [XmlElement(ElementName = "EventEntities")]
        public Collection<Guid> EventEntities { get; set; }

        /// <summary>
        /// The formatted text, needed to show a human-readable rich text.
        /// </summary>
        [XmlElement(ElementName = "FormattedText")]
        public string FormattedText { get; set; }

        /// <summary>
        /// The entity that created the incident.
        /// </summary>
        [XmlElement(ElementName = "Source")]
        public Guid Source { get; set; }

#nullable enable
        /// <summary>
        /// Deserializes the XML string.
        /// </summary>
        public static XmlIncident? Deserialize(string xml)
        {
            // Returns null for a null or empty string and for any XML that cannot be read as an
            // Incident element.
            XmlIncident? obj = null;
            if (!string.IsNullOrEmpty(xml))
            {
                // Parse errors are swallowed on purpose, so callers must handle a null result
                // instead of an exception.
                var serializer = new XmlSerializer(typeof(XmlIncident));
                try
                {
                    using var sr = new System.IO.StringReader(xml);

                    obj = serializer.Deserialize(sr) as XmlIncident;
                }
                catch (Exception)
                {
                }
            }

            return obj;
        }
    }
}
