using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// A named default map view with a scale, a center point and a visible area.
/// </summary>
public interface IDefaultView : IFieldObject
{
    /// <summary>
    /// Gets the name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets the scale factor
    /// </summary>
    double ScaleFactor { get; set; }

    /// <summary>
    /// Gets the center
    /// </summary>
    ICoordinate Center { get; set; }

    /// <summary>
    /// Gets the viewarea
    /// </summary>
    ILatLngRectangle ViewArea { get; set; }    
}
