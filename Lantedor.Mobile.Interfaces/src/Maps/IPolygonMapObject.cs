using Lantedor.Client;

using Microsoft.Maui;
using Microsoft.Maui.Graphics;

using Color = Microsoft.Maui.Graphics.Color;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Defines the properties and behavior for a polygon map object that can be displayed on a map.
/// </summary>
public interface IPolygonMapObject : ISourceMapObject
{
  /// <summary>
  /// Gets the color of the polygon.
  /// </summary>
  Color Background { get; }

  /// <summary>
  /// Gets the brush for the border of the polygon.
  /// </summary>
  Color BorderColor { get; }

  /// <summary>
  /// Gets the border thickness.
  /// </summary>
  Thickness BorderThickness { get; }

  /// <summary>
  /// Gets the opacity of the polygon.
  /// </summary>
  double Opacity { get; }

  /// <summary>
  /// Gets the list of points.
  /// </summary>
  List<GeoCoordinate> Points { get; }

  /// <summary>
  /// Gets the associated area context so an area selection can be reflected.
  /// </summary>
  Guid? AssociatedAreaId { get; }

  /// <summary>
  /// Gets the list of associated links.
  /// </summary>
  List<Guid> Links { get; }

  /// <summary>
  /// Indicates the height of the polygon
  /// </summary>
  double Height { get; }

  /// <summary>
  /// Indicates the width of the polygon
  /// </summary>
  double Width { get; }
}
