using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps
{
    /// <summary>
    /// Plain data holder for a text label on the map and its styling, copied into a
    /// TextMapObjectView.
    /// </summary>
    internal class TextMapObject : EntityMapObject, ITextMapObject
    {
        #region Properties

        public double Width { get; set; }
        public double Height { get; set; }
        public Color Background { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
        public double Opacity { get; set; }
        public string FontFamily { get; set; }
        public bool FontIsBold { get; set; }
        public bool FontIsItalic { get; set; }
        public bool FontIsUnderline { get; set; }
        public double FontSize { get; set; }
        public Color Foreground { get; set; }
        public string Text { get; set; }
        public string TextAlignment { get; set; }
        public bool IsShadowDisplayed { get; set; }
        #endregion
    }
}
