/*
 * Names the kinds of display control that a templated field can be rendered as.
 */
namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public enum FieldType
    {
        Text,
        Image,
        Link,
        Clipboard,
        WebView,
        SoundPlayer,
        Entity,
        EntityIcon,
        Barcode
    }
}
