/*
 * Shared fields for marker icons; subclasses add the icon source. Fields are public, so Newtonsoft
 * serializes them, and size and anchor pairs are written as [x, y] arrays.
 */
using System;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public class MarkerIcon
{
    public MarkerIconStyle Style;
    public string Color;
    public string ClassName;
    public string BorderColor;
    public string BorderThickness;
    public int? SelectedSizeMultiplier;

    /// <summary>
    /// Both pairs use IntTupleToArrayConverter, so (24, 32) is sent as [24,32].
    /// </summary>
    [JsonConverter(typeof(Converters.IntTupleToArrayConverter))]
    public Tuple<int, int> IconSize;

    [JsonConverter(typeof(Converters.IntTupleToArrayConverter))]
    public Tuple<int, int> IconAnchor;

    public MarkerShadowOptions Shadow;

    public MarkerOverlayOptions Overlay = null;
}
