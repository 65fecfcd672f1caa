/*
 * Names the kinds of map provider. Only Image carries a Text attribute, with the value GenImage.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders
{
    public enum MapProviderType
    {
        Default,
        Custom,

        Google,
        
        Bing,

        Esri,

        [Text("GenImage")]
        Image,

        WMS
    }
}
