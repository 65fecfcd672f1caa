/*
 * Builds a map text label's size, colours and font style from a map object's shape data, with a
 * default for each missing or unparsable entry. The base constructor runs first, so the inherited
 * Data and the relative size are ready when this constructor parses Data once and reads each
 * property from it. Boolean font and shadow flags go through IsTrueOr.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Processors;
using System.Globalization;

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

        #region Ctor

        /// <summary>
        /// Reads the text and its style from the data of the map object; the text is drawn at the
        /// object's place.
        /// </summary>
        public TextMapObject(Guid providerId, IMapObject source, Guid? link)
            : base(providerId, source, link)
        {
            var data = MapObjectShapeData.Parse(Data);

            // An explicit size in the data wins; otherwise the inherited relative size is used.
            Width = data.Width ?? RelativeWidth;
            Height = data.Height ?? RelativeHeight;
            Background = data.Background ?? Colors.Transparent;
            BorderColor = data.BorderColor ?? Colors.Transparent;
            BorderThickness = new Thickness(data.BorderThickness ?? 0d);
            Opacity = data.Opacity ?? 1d;
            Text = data.GetValue("Text") ?? string.Empty;
            FontFamily = data.GetValue("FontFamily");
            // Invariant culture means "12.5" parses, while "12,5" or a missing value falls back to
            // 14.
            FontSize = double.TryParse(data.GetValue("FontSize"), NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? fontSize : 14d;
            // A parseable FontIsBold flag wins, even when it is "false"; only without it is
            // FontWeight searched, so FontWeight="SemiBold" also gives bold.
            FontIsBold = IsTrueOr(data.GetValue("FontIsBold"), data.GetValue("FontWeight"), "Bold");
            FontIsItalic = IsTrueOr(data.GetValue("FontIsItalic"), data.GetValue("FontStyle"), "Italic");
            FontIsUnderline = IsTrueOr(data.GetValue("FontIsUnderline"), data.GetValue("TextDecorations"), nameof(Xml.TextDecorationLocation.Underline));
            // Without a parseable colour the text is black, whereas the background and border
            // default to transparent.
            Foreground = data.GetValue("Foreground", "TextColor") is { } foreground && Color.TryParse(foreground, out var color) ? color : Colors.Black;
            TextAlignment = data.GetValue("TextAlignment") ?? "Left";
            // With no style to search, only a parseable "true" enables the shadow.
            IsShadowDisplayed = IsTrueOr(data.GetValue("IsShadowDisplayed", "ShowShadow"), null, null);
        }

        /// <summary>
        /// A flag is set by "true", or by a style value naming it (e.g. FontWeight="Bold").
        /// </summary>
        private static bool IsTrueOr(string flag, string style, string styleName)
            => bool.TryParse(flag, out var value) ? value
               : style is not null && styleName is not null && style.Contains(styleName, StringComparison.OrdinalIgnoreCase);

        #endregion
    }
}
