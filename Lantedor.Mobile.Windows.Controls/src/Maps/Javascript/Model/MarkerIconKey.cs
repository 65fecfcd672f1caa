using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

/// <summary>
/// Marker with IconKey icon attribute data
/// </summary>
public class MarkerIconKey : MarkerIcon
{
    /// <summary>
    /// The icon is picked by a key the map side resolves.
    /// </summary>
    public string IconKey;

    /// <summary>
    /// Written as an [x, y] array like the base sizes.
    /// </summary>
    [JsonConverter(typeof(Converters.IntTupleToArrayConverter))]
    public Tuple<int, int> InnerIconSize;
}
