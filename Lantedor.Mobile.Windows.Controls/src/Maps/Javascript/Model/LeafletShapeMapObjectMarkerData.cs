/*
 * Payload for an area-shaped map object: it copies fill colour, border, opacity and corner points
 * from a polygon view. The shape kind is decided from the object's type id.
 */
using System.Collections.Generic;
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Workspace.Components.Maps;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using IMapObject = Lantedor.Sdk.Rest.Client.Client.Interfaces.IMapObject;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public sealed class LeafletShapeMapObjectMarkerData : LeafletMapObjectMarkerDataBase
{
    /// <summary>
    /// Shape stays Polygon unless the type id matches Rectangle or Ellipse.
    /// </summary>
    public LeafletShapeMapObjectMarkerData(IPolygonMapObjectView mapObjectView) :
        base(mapObjectView.MapObject)
    {
        if (mapObjectView.MapObject.Type == EntityTypeId.Rectangle)
        {
            Shape = ShapeType.Rectangle;
        }
        else if (mapObjectView.MapObject.Type == EntityTypeId.Ellipse)
        {
            Shape = ShapeType.Ellipse;
        }

        // Colours use ToRGB, while the text payload uses ToRGBA.
        Background = mapObjectView.TintColor.ToRGB();
        BorderColor = mapObjectView.BorderColor.ToRGB();
        BorderThickness = mapObjectView.BorderThickness;
        Opacity = mapObjectView.Opacity;
        // The cast uses as, so an object that is not an IPolygonMapObject yields null and reading
        // Points throws NullReferenceException.
        Points = (mapObjectView.MapObject as IPolygonMapObject).Points;
    }

    public string Background { get; set; }

    public string BorderColor { get; set; }

    /// <summary>
    /// Keeps the full four-sided thickness.
    /// </summary>
    public Microsoft.Maui.Thickness BorderThickness { get; set; }

    public double Opacity { get; set; }

    /// <summary>
    /// Get-only, so it is set only by this constructor.
    /// </summary>
    public List<GeoCoordinate> Points { get; }

    /// <summary>
    /// Written to JSON as the enum name, such as "Rectangle".
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public ShapeType Shape { get; set; } = ShapeType.Polygon;
}
