/*
 * Coordinate reference systems for the map, serialized to JSON through EnumToStringConverter.
 */
using Newtonsoft.Json;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options.Enums
{
    [JsonConverter(typeof(EnumToStringConverter))]
    public enum CRS
    {
        Earth,
        Image,
        GeoImage
    }
}
