using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

/// <summary>
/// Marker with ImgUrl icon attribute data
/// </summary>
public class MarkerImgIcon : MarkerIcon
{
    /// <summary>
    /// Image source for the glyph; its inner size is written as an [x, y] array.
    /// </summary>
    public string IconImgSrc;

    [JsonConverter(typeof(Converters.IntTupleToArrayConverter))]
    public Tuple<int, int> InnerIconSize;
}
