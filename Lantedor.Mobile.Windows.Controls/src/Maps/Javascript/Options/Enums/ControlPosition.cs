/*
 * Corner positions for map controls, serialized to JSON through EnumToStringConverter. Each value
 * carries a Text attribute with a space-separated form, such as top left.
 */
using Lantedor.Mobile.Core.Attributes;
using Newtonsoft.Json;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options.Enums
{
    [JsonConverter(typeof(EnumToStringConverter))]
    public enum ControlPosition
    {
        [Text("top left")]
        TopLeft = 0,

        [Text("top right")]
        TopRight,

        [Text("bottom left")]
        BottomLeft,

        [Text("bottom right")]
        BottomRight,
    }
}
