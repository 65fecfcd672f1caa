/*
 * Text label pin for the map. The constructor reads every style and text value from the text map
 * object once; later reassignments on the source are not picked up. Background is the one settable
 * value, and setting it raises the update event so the view redraws.
 */
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps
{
    public sealed class TextMapObjectView : EntityMapObjectViewBase<IEntityMapObject>, ITextMapObjectView
    {
        #region Properties

        private Color _background;
        public Color Background
        {
            // A non-null override tint from the base class takes precedence over the stored
            // background.
            get => OverridenTintColor ?? _background;
            set
            {
                _background = value;
                RaiseUpdatedEvent();
            }
        }

        public double Width { get; }
        public double Height { get; }
        public Color BorderColor { get; }
        public Thickness BorderThickness { get; }
        public double Opacity { get; }
        public string FontFamily { get; }
        public bool FontIsBold { get; }
        public bool FontIsItalic { get; }
        public bool FontIsUnderline { get; }
        public double FontSize { get; }
        public Color Foreground { get; }
        public string Text { get; }
        public string TextAlignment { get; }
        public bool IsShadowDisplayed { get; }

        #endregion

        #region Ctor

        /// <summary>
        /// The base receives null when the text object does not also implement IEntityMapObject.
        /// Assigning Background here raises the update event while the view is still being
        /// constructed.
        /// </summary>
        public TextMapObjectView(IMapService mapService, ITextMapObject mapObject) : base(mapService, mapObject as IEntityMapObject)
        {
            Background = mapObject.Background;
            Width = mapObject.Width;
            Height = mapObject.Height;
            BorderColor = mapObject.BorderColor;
            BorderThickness = mapObject.BorderThickness;
            Opacity = mapObject.Opacity;
            FontFamily = mapObject.FontFamily;
            FontIsBold = mapObject.FontIsBold;
            FontIsItalic = mapObject.FontIsItalic;
            FontIsUnderline = mapObject.FontIsUnderline;
            FontSize = mapObject.FontSize;
            Foreground = mapObject.Foreground;
            Text = mapObject.Text;
            TextAlignment = mapObject.TextAlignment;
            IsShadowDisplayed = mapObject.IsShadowDisplayed;
        }

        #endregion
    }
}
